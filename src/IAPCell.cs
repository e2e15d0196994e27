/*
 * One purchasable pack in the IAP list: shows its rewards and price and forwards a tap to the
 * owning IAPUIListener.
 */
using UnityEngine;

public class IAPCell : LCEventListenerC
{
    public LCTextC m_TxtCost;
    public LCTextC m_TxtLessThan; // 코인 / 크리스탈
    public LCTextC m_TxtReward1; // 코인 /
    public LCTextC m_TxtReward2; // 크리스탈 /

    private Profile_IAP m_Profile;
    private IAPUIListener m_Owner;


    public void Init(IAPUIListener owner, Profile_IAP profile, float cost)
    {
        m_Owner = owner;
        m_Profile = profile;

        // The format adds group separators, so 25000 shows as +25,000 and 0 as +0; the second
        // reward line stays blank unless it is positive.
        m_TxtReward1.Text = string.Format("+{0:###,###,###,##0}", m_Profile.IAPHandlerValue1);
        if (m_Profile.IAPHandlerValue2 > 0)
        {
            m_TxtReward2.Text = string.Format("+{0:###,###,###,##0}", m_Profile.IAPHandlerValue2);
        }
        else
        {
            m_TxtReward2.Text = string.Empty;
        }
        m_TxtCost.Text = string.Format("{0} ", cost);
    }

    public override void OnEvent(int eventID, TouchEventType eventType)
    {
        if(eventType == TouchEventType.Down_And_Up)
        {
            // A tap that ends a scroll drag is ignored, so scrolling the list does not buy.
            if (m_Owner.m_IsMove) return;

            UIController.Instance.PlaySFX("SFX_UI_BUTTON");
            m_Owner.selectedIAP = m_Profile;
            m_Owner.AddCurrency();
        }
    }
}
