/*
 * Parses the reward string as an integer, throwing if it is not one, and opens a shop reward popup
 * with that amount.
 */
using UnityEngine;

public class MetapsRewardCallback : MonoBehaviour
{
    public void GetMetapsReward(string reward)
    {
        Debug.Log("Get Metaps Reward! ");
		
		int val = int.Parse(reward);
		PopupUIManager.CreateRewardUIListener(PopupUIManager.m_Shop.GetComponent<ShopUIListener>(), EventRewardType.Metaps, val, 0);
    }
}
