using UnityEngine;

// 하늘 색 : 환경 애니메이션 (anim_ambient 의 Animator) 이 color_sky 를 움직이고, 게임 카메라 배경에 칠한다
// (컷신 카메라는 cutscene_skin 이 같은 색을 가져간다)
public class Ambient_Controller : MonoBehaviour
{
    public static Ambient_Controller ins;

    public Color color_sky;

    void Awake()
    {
        // A second instance removes only its own component, not the GameObject.
        if (ins == null) ins = this;
        else Destroy(this);
    }

    void LateUpdate()
    {
        cam.ins.game.myCam.backgroundColor = color_sky;
    }
}
