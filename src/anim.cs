/*
 * Scene-wide singleton that gives other scripts the animation components wired in the inspector.
 * The ambient component is found lazily among its children.
 */
using UnityEngine;

public class anim : MonoBehaviour
{
    public static anim ins;

    private anim_ambient _ambient;

    public anim_character character;
    public anim_fish fish;
    public anim_turret[] turret;
    public anim_ship ship;
    public anim_inven inven;
    public anim_skill skill;
    public anim_place place;
    public anim_particle particle;
    public anim_water water;
    public anim_pet pet;

    private void Awake()
    {
        // The first instance wins. A later one removes only this component, not its GameObject.
        if (ins == null) ins = this;
        else Destroy(this);
    }

    public anim_ambient ambient {
        get
        {
            if(_ambient == null)
            {
                _ambient = this.GetComponentInChildren<anim_ambient>();
            }
            return _ambient;
        }
    }
}
