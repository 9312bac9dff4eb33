/*
 * Shows either the buy panel or a thank-you once ads are removed, checking again on each enable,
 * and sends purchases to the shared StoreManager.
 */
using UnityEngine;

public class StoreMenu : MonoBehaviour
{
    public GameObject storePanel;
    public GameObject thankYouPanel;

    void OnEnable()
    {
        thankYouPanel.SetActive(GameManager.Instance.HasRemovedAds);
        storePanel.SetActive(!GameManager.Instance.HasRemovedAds);

    }

    public void RemoveAds()
    {
        GameServices.Instance.storeManager.BuyProductID(StoreManager.RemoveAdsProductID);
    }

    public void CloseStoreMenu()
    {
        GetComponent<Animator>().SetBool("Enabled", false);
    }
}
