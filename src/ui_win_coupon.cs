/*
 * Sends the typed coupon code as a request and clears the field; an empty field does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_coupon : ui_win_base
{
    public InputField inputfield_coupon;

    public void Submit()
    {
        var coupon_text = inputfield_coupon.text;

        if (string.IsNullOrEmpty(coupon_text))
        {
            return;
        }

        addon.ins.ralvaren.Coupon_Request(coupon_text, true);
        inputfield_coupon.text = string.Empty;
    }
}
