/*
 * Stores the player's items by ID and removes an item once an update sets its amount to zero or
 * less. It hands out a copy of the contents sorted by item type.
 */
using System;
using System.Collections.Generic;



public class BackpackManager  
{

    public BackpackManager()
    {
        
    }

    private Dictionary < uint , Item > _backpackList = new Dictionary< uint , Item >();


    //AddItem
    public void AddItem(Item commonItem)
    {
        if(commonItem == null)
        {
            return;
        }

        // An existing ID goes through UpdateItem, so adding an amount of 0 for a held item removes
        // it, while a new item is stored whatever its amount.
        Item tmp = GetItem(commonItem.ID);
        if(tmp != null)
        {
            UpdateItem(commonItem.ID, commonItem);
            return;
        }
        
        _backpackList.Add(commonItem.ID, commonItem);
    }

    //UpdateItem
    public void UpdateItem(uint ID, Item commonItem)
    {
        if(commonItem == null)
        {
            return;
        }

        Item tmp = GetItem(ID);
        if(tmp == null)
        {
            return;
        }
        
        if (commonItem.amount > 0)
        {
            // Only the amount is copied onto the stored item.
            tmp.amount = commonItem.amount;
        } 
        else 
        {
            _backpackList.Remove(ID);
        }
    }

    //GetItem
    public Item GetItem(uint ID)
    {
        if(!_backpackList.ContainsKey(ID))
        {
            return null;
        }

        return _backpackList[ID];
    }

    public void ClearAllItem()
    {
        _backpackList.Clear();
    }

    public List<Item> getBackpackList()
    {
        // Callers get a new list, so adding or removing entries in it does not affect the
        // backpack.
        List<Item> list = new List<Item>();
        List<Item> list2 = new List<Item>();

        list2.AddRange(_backpackList.Values);

        List<Item> temp = null;
        // List.Sort is unstable, so items of the same type may come out in any relative order.
        list2.Sort(delegate(Item x, Item y ) 
        { 
            return x.type.CompareTo(y.type); 
        });

        temp = list2;
            
        foreach (Item item in temp)
        {
            list.Add(item);
        }

        return list;
    }


}
