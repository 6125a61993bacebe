/*
 * Groups one shop tab's page, its on and off tab buttons and its item list so they can be switched
 * together.
 */
using UnityEngine;
using System;


[Serializable]
public class ShopPageSet {
    public GameObject shopPages;
    public GameObject tapButtonOff;
    public GameObject tapButtonOn;
    public ListItemManager shopListManager;

    /// <summary>
    /// Wires the selection callback and starts hidden, with only the off button shown.
    /// </summary>
    public void Init(ListItemManager.ListItemSelected selectCB)
    {
        shopListManager.InitItem(true);
        shopListManager.OnListItemSelected = selectCB;

        shopPages.SetActive(false);
        tapButtonOff.SetActive(true);
        tapButtonOn.SetActive(false);
        shopListManager.gameObject.SetActive(false);
    }
	
    /// <summary>
    /// tapButtonOff is not changed here and stays as Init left it.
    /// </summary>
    public void ActivePage(bool active) {
        shopPages.SetActive(active);
        tapButtonOn.SetActive(active);
        shopListManager.gameObject.SetActive(active);

        if( active )
        {
            // Only done when showing, after the list object is active again.
            shopListManager.ResetListPosition();
        }
    }
}
