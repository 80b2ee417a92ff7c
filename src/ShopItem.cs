/*
 * Holds one carrot-priced shop entry, filled from a JSON row by pairing each header column name
 * with the value at the same index, while unknown columns are skipped. item_type is never set by
 * Parse. In HD mode, Parse rewrites the icon path, and LoadIconTexture hands that path to
 * ShopManager.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class ShopItem {
	public string name ;
	public string item_type ;
	
	public string[] display_name ;
	public string[] display_desc ;
	public int amount ;
	public string icon ;
	public int carrot_price;
    public Texture icon_texture = null;
    public int app_version;

	public ShopItem()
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
		// A mismatched row returns false and leaves every field as it was.
		if( header.list.Count != item.list.Count )
			return false;
			
		for(int h = 0; h < header.list.Count ; h ++ )
		{
			JSONObject it = item[h];
			string key = header[h].str ;
			if( key == "name" )
			{
				name = it.str ;
			}
			else if( key == "display_name" )
			{
				// The value must be a list with at least two entries.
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
				amount = (int)it.n ;
			}
			else if( key == "icon" )
			{
				icon = it.str ;
			}
			else if( key == "carrot_price" )
			{
                carrot_price = (int)it.n;
			}
            else if (key == "app_version")
            {
                app_version = (int)it.n;
            }
		}

        // The rewrite happens after the loop, so it applies to the icon read from this row. If the
        // row has no icon column, it applies to the value held before.
        if( EltatorUI.GetInstance().hd_mode )
            icon = FileUtils.MakeHDFilePath(icon);

        return true ;
	}


    public virtual void LoadIconTexture()
    {
        ShopManager.TryLoadIconTexture(this.icon, ShopManager.WebCallType.LoadIcon_ShopItem, this);
    }

}
