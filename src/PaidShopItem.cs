/*
 * Holds one paid shop entry, filled from a JSON row by matching each header column name to the
 * value at the same position. Parse ignores unknown columns and sets price_string to "N/A" on
 * success. LoadIconTexture passes the icon name and this item to ShopManager.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class PaidShopItem {
	public string name ;
	public string[] display_name ;
	public string[] display_desc ;
	public int amount ;
	public string icon ;
	public int dc_price;
    public string iap_productid;
    public Texture icon_texture = null;
	
    public string price_string;
	/// <summary>
	/// Both text arrays start as two empty strings, so indexes 0 and 1 can be read even when the
	/// row has no such column.
	/// </summary>
	public PaidShopItem()
	{
        display_name = new string[2];
        display_desc = new string[2];
	
		display_name[0] = string.Empty ;
	    display_name[1] = string.Empty ;
		display_desc[0] = string.Empty  ;
	    display_desc[1] = string.Empty ;
		
	}
	
	public virtual bool  Parse ( JSONObject header , JSONObject item )
	{
		// A row whose length differs from the header is rejected before any field is written.
		if( header.list.Count != item.list.Count )
			return false;
			
		for(int h = 0; h < header.list.Count ; h ++ )
		{
			JSONObject it = ( JSONObject ) item.list[h];
			string key = header[h].str ;
			if( key == "name" )
			{
				name = it.str ;
			}
			else if( key == "display_name" )
			{
				// The value must itself be a list with at least two entries.
				display_name[ 0 ] = it[0].str ;
				display_name[ 1 ] = it[1].str ;
			}
			else if( key == "display_desc" )
			{
				display_desc[ 0 ] = it[0].str ;
				display_desc[ 1 ] = it[1].str ;
			}
			else if( key == "amount" )
			{
				// The cast truncates, so 2.9 becomes 2.
				amount = (int)it.n ;
			}
			else if( key == "icon" )
			{
				icon = it.str ;
			}
			else if( key == "dc_price" )
			{
                dc_price = (int)it.n;
			}
            else if( key == "iap_productid" )
            {
                iap_productid = it.str;
            }
		}
		price_string = "N/A";
		return true ;
	}
	

    public virtual void LoadIconTexture()
    {
        ShopManager.TryLoadIconTexture(this.icon, ShopManager.WebCallType.LoadIcon_PaidShopItem, this);
    }

}
