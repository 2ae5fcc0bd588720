using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

public class data_iap {
    public List<data_iap_element> elements;

    public void LoadAll() {
        elements = Resources.LoadAll("SO/iap", typeof(data_iap_element)).Cast<data_iap_element>().ToList();
    }

    public data_iap_element Get_element(string name, bool withPrefix) {
        if (withPrefix) return Get_element(name);
        return Get_element(string.Format("iap_{0}",name));
    }
    public data_iap_element Get_element(string name) {
        // First throws InvalidOperationException when no element matches, whereas data_hidden
        // returns null.
        return elements.Where(l => l.name == name).First();
    }
}

[System.Serializable]
public class data_iap_element : ScriptableObject {
    /// <summary> meta는 스크립트로 불러오기 때문에 최소한으로 가지고 있겠다. 초기화가 불편하다. // 불러오는 과정에서 reward가 data.asset에 데이터를 쓰는 등의 일이 발생할 수 있다. //아니 근데 보상도 결국 그만큼 똑같이 메모리차지하는데. 그자이너 이슈</summary>
    public List<CurNumPair> reward;
    /// <summary>이 아이템이 만약 한번만 구입이 가능하다면? true가 설정된다</summary>
    public ObscuredBool OnlyOnce;

    public string name_withoutPrefix {get {return name.Replace("iap_", string.Empty);}}
    
    public bool isPurchasable {
        get {
            // Items without OnlyOnce are always purchasable. Only OnlyOnce items check purchase
            // history.
            if (!OnlyOnce) return true;
            return !player.ins.iap.bought_item(this);
        }
    }

    public ObscuredInt price;

    public ProductMetadata meta {
        get {
            // The store product id is the asset name without "iap_". This requires asset names of
            // the form iap_ plus the product id.
            return addon.ins.iap.controller.products.WithID(name_withoutPrefix).metadata;
        }
    }
}
