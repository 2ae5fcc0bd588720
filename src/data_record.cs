/*
 * Loads every data_record_element under Resources/SO/record into dic, keyed by asset name and
 * keeping the first asset when names repeat. Set_Dic must run before Get_Dic, which returns null
 * for unknown names.
 */
using System.Collections.Generic;
using UnityEngine;

public class data_record
{
    public data_record() {
    }

    public Dictionary<string, data_record_element> dic { get; private set; }

    public void Set_Dic()
    {
        Object[] list = Resources.LoadAll ("SO/record", typeof(data_record_element));

        dic = new Dictionary<string, data_record_element> ();

        foreach (data_record_element record in list) {
            if (!dic.ContainsKey (record.name)) {
                dic.Add (record.name, record);
            }
        }
    }
    public data_record_element Get_Dic(string name)
    {
        return dic.ContainsKey (name) ? dic [name] : null;
    }
}
