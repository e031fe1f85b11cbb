/*
 * Holds the player's items as itemClass.item objects and answers name and sentence lookups for the
 * current dimension.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemStocker : MonoBehaviour
{
    [SerializeField]
    List<itemClass.item> itemList = new List<itemClass.item>();
    DimensionManagement dimensionManagement;
    void Start()
    {
        dimensionManagement = GetComponent<DimensionManagement>();
    }

    void Update()
    {

    }
    public bool PartItemHaveCheck(int itemId)
    {
        return itemList.Any(value => value.ItemIdRef == itemId);
    }
    /// <summary>
    /// Returns the live list, so ItemDateLoad appends loaded items straight into it.
    /// </summary>
    public List<itemClass.item> itemStockRef
    {
        get
        {
            return itemList;
        }
    }
    /// <summary>
    /// The item picks its normal or cracked array, and nowDimensionRef indexes into it, so it must
    /// be 0 to 2 for items built from the CSV's three columns.
    /// </summary>
    public string ItemNameRef(int itemListNum)
    {
        return itemList[itemListNum].ItemNamesRef[dimensionManagement.nowDimensionRef];
    }
    public string ItemSentenceRef(int itemListNum)
    {
        return itemList[itemListNum].ItemSentencesRef[dimensionManagement.nowDimensionRef];
    }
    public void ItemGet(itemClass.item itemDate)
    {
        itemList.Add(itemDate);
    }
    public bool itemHaveCheck()
    {
        if (itemList.Count == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
