// Jobs 15 (start-up sync), 12 (costume shop) and 13 (coin shop) through the server stand-in, and the rules they rest on.
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string Web = "web: GET http://games.webhost.example";
	const string Activity = "android: com.unity3d.player.UnityPlayer.currentActivity.";

	static string[] Named(IEnumerable<string> lines, string part) { return lines.Where(l => l.Contains(part)).ToArray(); }

	[Fact]
	public void StartUpSyncSavesUserAndCatalogueGivesFreeCashOnceOffersTheUpdateAndCachesIcons()
	{
		using Server server = new Server("--version", "3", "--start_carrot", "100", "--freecash", "20");
		Game game = new Game();
		string device = SystemInfo.deviceUniqueIdentifier;
		Assert.Contains("\"carrot\":100", File.ReadAllText(game.data + "/data/user_data.txt"));
		Assert.Contains("\"hat_wizard\"", File.ReadAllText(game.data + "/data/shop_data.txt"));
		Assert.Equal(9, ShopManager.shop_items.Count);
		Assert.DoesNotContain("hat_wizard", ShopManager.shop_items.Cast<ShopItem>().Select(i => i.name));
		Assert.Equal(120, UserData.carrot);

		// The new-version dialog: "update" goes to the store.
		Assert.Contains(Activity + "AlertView(\"\", \"The new version is released. Would you like to update?\", \"cancel\", \"update\", \"eltator\", \"AlertView_GameVersion\", \"\")", game.printed);
		Mark mark = game.From();
		game.Run("alert other");
		Assert.True(mark.Has(Activity + "OpenStoreLink()"));

		// The free-cash notice, hidden by a tap.
		game.Run("wait 1");
		Assert.Contains("label \"+20\" at 204,485 174x73", GUI.drawn);
		game.Run("tap 320 480", "wait 1");
		Assert.Empty(Named(GUI.drawn, "+20"));

		// A shop icon is fetched once.
		mark = game.From();
		game.Run("tap 60 708", "frames 10");
		Assert.Single(Named(mark.Lines, Web + "/static/shop/hat_cowboy@2x.png"));
		Assert.True(File.Exists(game.data + "/cache/" + Uri.EscapeDataString("/static/shop/hat_cowboy@2x.png")));
		// An icon of the same file name in another folder is not read from that cache file.
		Assert.Null(WWWUtil.GetInstance().LoadTextureFromFile("/static/paid/hat_cowboy@2x.png"));

		// The next start on the phone: the catalogue from file is latest, no second cash today, icons from the cache.
		Game again = new Game(game.data, device);
		mark = new Mark(again, 0);
		Assert.True(mark.Has("log: ReadShopDataFromFile success"));
		Assert.True(mark.Has(Web + "/ipet_eltator/GetShopData?protocol_version=1&revision_id=1 200"));
		Assert.True(mark.Has("log: cached shop data is latest"));
		Assert.True(mark.Has("log: RequestFreeCash fail:already_received"));
		Assert.Equal(9, ShopManager.shop_items.Count);
		Assert.Equal(120, UserData.carrot);
		again.Run("alert cancel", "wait 1", "tap 60 708", "frames 10");
		Assert.Empty(Named(GUI.drawn, "\"+"));
		Assert.Empty(Named(mark.Lines, Web + "/static/"));
		Assert.True(mark.Has("log: read texture from file"));
	}

	[Fact]
	public void CostumeShopScrollsPreviewsBuysWithCoinsEquipsAndUndoesAPreview()
	{
		using Server server = new Server("--start_carrot", "30", "--freecash", "20");
		Game game = new Game();
		Mark mark = game.From();
		game.Run("tap 320 480", "wait 1", "tap 60 708", "frames 2");
		Assert.Equal(ActionType.Shop, Game.Action);
		Assert.True(mark.Has("music: shop_bgm"));
		Assert.True(mark.Has(Activity + "hideAd()"));
		Assert.Contains("label \"50\" at 85,10 440x60", GUI.drawn);

		// Nine tiles 130 apart: a long swipe left stops at the last one, a swipe right at the first.
		game.Run("touch 600 890", "move 400 890", "move 200 890", "release", "wait 1");
		Assert.Contains("button EltatorUI.btnShop_Item.tex_back_hd at 510,820 120x140", GUI.drawn);
		Assert.Equal(-530, ((Action_Shop)Game.Pet.GetAction(ActionType.Shop)).shop_item_scroll_pos.x);
		game.Run("touch 100 890", "move 400 890", "move 700 890", "release", "wait 1");
		Assert.Contains("button EltatorUI.btnShop_Item.tex_back_hd at 0,820 120x140", GUI.drawn);
		Assert.Empty(Named(GUI.drawn, "btnShop_Buy"));

		// An unowned item is previewed with its price and bought through the dialog.
		game.Run("tap 60 890", "frames 1");
		Assert.Contains("object hat_cowboy at 320,360", game.Screen());
		Assert.Contains("button EltatorUI.btnShop_Buy.tex_normal_hd at 206,688 228x75", GUI.drawn);
		Assert.Contains("label \"30\" at 275,701 159x64", GUI.drawn);
		mark = game.From();
		game.Run("tap 320 725");
		Assert.True(mark.Has(Activity + "AlertView(\"\", \"Do you really want to buy the item for 30 coins ?\", \"cancel\", \"buy\", \"eltator\", \"Shop_AlertView_Callback\", \"{\"method\":\"buy_shop_item\",\"item_name\":\"hat_cowboy\"}\")"));
		game.Run("alert other", "frames 2");
		Assert.True(mark.Has("web: POST http://games.webhost.example/ipet_eltator/BuyShopItem 200"));
		Assert.Contains("label \"20\" at 85,10 440x60", GUI.drawn);
		Assert.True(UserData.IsPurchasedItem("hat_cowboy"));
		Assert.Contains("object hat_cowboy at 320,360", game.Screen());
		Assert.Contains("button EltatorUI.btnShop_Item.tex_back_purchased_hd at 0,820 120x140", GUI.drawn);
		Assert.Contains("texture EltatorUI.btnShop_Item.tex_equiped_hd at 66,809 32x32", GUI.drawn);

		// Too few coins for the crown: its buy button opens the coin shop.
		mark = game.From();
		game.Run("tap 190 890", "tap 320 725", "frames 1");
		Assert.Equal(ActionType.PaidShop, Game.Action);
		Assert.Empty(Named(mark.Lines, "AlertView"));
		game.Run("tap 586 40", "frames 1");
		Assert.Equal(ActionType.Shop, Game.Action);

		// An owned item is unequipped and equipped by a tap.
		game.Run("tap 60 890", "frames 1");
		Assert.Contains("object base_hat at 320,343", game.Screen());
		Assert.DoesNotContain("object hat_cowboy at 320,360", game.Screen());
		game.Run("tap 60 890", "frames 1");
		Assert.Contains("object hat_cowboy at 320,360", game.Screen());

		// Leaving undoes a preview and saves what is worn.
		game.Run("tap 190 890", "frames 1");
		Assert.Contains("object hat_crown at 320,360", game.Screen());
		game.Run("tap 586 40", "frames 1");
		Assert.Equal(ActionType.Normal, Game.Action);
		Assert.DoesNotContain("object hat_crown at 320,360", game.Screen());
		Assert.Contains("object hat_cowboy at 320,360", game.Screen());
		Assert.Equal("[\"hat_cowboy\"]", File.ReadAllText(game.data + "/data/equiped_data.txt"));
	}

	[Fact]
	public void CoinShopListsPacksCancelsAnUnpaidPurchaseAndCreditsAPaidOne()
	{
		using Server server = new Server();
		Game game = new Game();
		string id = "id=" + SystemInfo.deviceUniqueIdentifier + "&platform=android";
		game.Run("tap 320 480", "wait 1", "tap 60 708", "tap 300 40", "frames 1");
		Assert.Equal(ActionType.PaidShop, Game.Action);
		string[] amounts = { "100", "250", "550", "1200", "2500" };
		for (int i = 0; i < 5; i++)
			Assert.Contains("label \"" + amounts[i] + "\" at 40," + (208 + 128 * i) + " 560x120", GUI.drawn);

		// The store answers unpaid: the purchase is cancelled on the server and the error dialog opens.
		Mark mark = game.From();
		game.Run("tap 320 260", "frames 2");
		Assert.True(mark.Has(Web + "/ipet_eltator/BeginBuyPaidShopItem?protocol_version=1&" + id + "&item=coins_100 200"));
		Assert.Contains(mark.Lines, l => l.StartsWith("android: ") && l.EndsWith(".IAPModule.GetInstance().TryToBuyPaidShopItem(\"ipet_eltator.coins_100\")"));
		Assert.True(mark.Has(Web + "/ipet_eltator/CancelBuyPaidShopItem?protocol_version=1&" + id + " 200"));
		Assert.True(mark.Has("log: CancelBuyPaidShopItem success"));
		Assert.True(mark.Has(Activity + "AlertView(\"\", \"Making a purchase fails : code(2)\", \"ok\", \"\", \"\", \"\", \"\")"));
		Assert.Equal(20, UserData.carrot);

		// Only in a test, the store pays: the server verifies the receipt and credits the pack.
		game.Run("alert cancel");
		AndroidJavaObject.store_pays = true;
		mark = game.From();
		game.Run("tap 320 388", "frames 2");
		Assert.True(mark.Has("web: POST http://games.webhost.example/ipet_eltator/IAP_VerifyReceipt_Android 200"));
		Assert.True(mark.Has(Activity + "AlertView(\"\", \"Purchase has been completed.\", \"ok\", \"\", \"\", \"\", \"\")"));
		Assert.True(mark.Has("sound: purchase"));
		Assert.Contains("label \"270\" at 85,10 440x60", GUI.drawn);
	}
}

/// <summary>The rules the shop jobs rest on: the catalogue's rows, costume slots, a refused buy, the icon cache.</summary>
public class ShopRulesTests : IClassFixture<ShopRulesTests.Local>
{
	/// <summary>One server stand-in for these tests, so the game's requests stay on this machine.</summary>
	public sealed class Local : IDisposable
	{
		readonly Server server = new Server();
		public void Dispose() { server.Dispose(); }
	}

	static bool Shown(Game game, string name) { return game.Screen().Any(l => l.StartsWith("object " + name + " at ")); }

	[Fact]
	public void ShopDataKeepsWholeRowsUpToAppVersion3AndAReplyWithoutAListChangesNothing()
	{
		new Game();
		Assert.True(ShopManager.ParseShopData(new JSONObject("{\"revision_id\":5,"
			+ "\"paid_shop_items\":{\"header\":[\"name\",\"amount\",\"iap_productid\"],\"list\":[[\"pack\",10,\"p.pack\"]]},"
			+ "\"shop_items\":{\"header\":[\"name\",\"icon\",\"carrot_price\",\"app_version\"],\"list\":[[\"hat_crown\",\"/static/a.png\",5,3],[\"hat_santa\",\"/static/b.png\",5,4],[\"nose_clown\",\"/static/c.png\",5]]}}")));
		Assert.Equal(new[] { "hat_crown" }, ShopManager.shop_items.Cast<ShopItem>().Select(i => i.name));
		Assert.Equal("/static/a@2x.png", ((ShopItem)ShopManager.shop_items[0]).icon);
		Assert.Single(ShopManager.action_shop.shop_items);
		Assert.Equal(10, ((Eltator_PaidShopItemUI)ShopManager.action_paidshop.paid_shop_items[0]).item.amount);

		Assert.False(ShopManager.ParseShopData(new JSONObject("{\"revision_id\":6,\"paid_shop_items\":{\"header\":[],\"list\":[]}}")));
		Assert.Equal(5, ShopManager.shop_revision_id);
		Assert.Single(ShopManager.shop_items);
	}

	[Fact]
	public void AnItemOnATakenSlotReplacesTheOtherTheBaseHatReturnsWhenNoHatIsLeftAndAnUnknownSavedItemIsPassedOver()
	{
		Game game = new Game();
		Assert.True(Shown(game, "base_hat"));
		UserData.EquipCostumeItem("hat_cowboy", false);
		UserData.EquipCostumeItem("glasses_sun", false);
		UserData.EquipCostumeItem("hat_crown", false);
		Assert.Equal(new object[] { "glasses_sun", "hat_crown" }, UserData.equiped_items.Cast<object>());
		Assert.False(Shown(game, "hat_cowboy"));
		Assert.False(Shown(game, "base_hat"));
		UserData.UnequipCostumeItem("hat_crown", false);
		Assert.True(Shown(game, "glasses_sun"));
		Assert.False(Shown(game, "hat_crown"));
		Assert.True(Shown(game, "base_hat"));

		// A saved item that no costume holds any more is passed over, at start and on the next equip.
		string data = Directory.CreateTempSubdirectory("pet-test").FullName;
		Directory.CreateDirectory(data + "/data");
		File.WriteAllText(data + "/data/equiped_data.txt", "[\"hat_gone\",\"hat_cowboy\"]");
		game = new Game(data);
		Assert.True(Shown(game, "hat_cowboy"));
		Assert.False(Shown(game, "base_hat"));
		UserData.EquipCostumeItem("hat_crown", false);
		Assert.True(Shown(game, "hat_crown"));
		Assert.False(Shown(game, "hat_cowboy"));
	}

	[Fact]
	public void ABuyTheNetworkDropsOrTheServerRefusesChangesNothingAndTheNextBuyGoesThrough()
	{
		// The phone counts more coins than the server holds (20 of the free cash).
		Game game = new Game();
		UserData.carrot = 100;
		Mark mark = game.From();
		string proxy = WWW.proxy;
		WWW.proxy = "http://127.0.0.1:1";
		ShopManager.BuyShopItem(ShopManager.FindShopItem("hat_crown"));
		game.Run("frames 1");
		WWW.proxy = proxy;
		Assert.True(mark.Has("error: BuyShopItem_Ack : webcall error"));

		ShopManager.BuyShopItem(ShopManager.FindShopItem("hat_crown"));
		game.Run("frames 1");
		Assert.True(mark.Has("error: buy item failed:not_enough_carrot"));
		Assert.True(mark.Has("android: com.unity3d.player.UnityPlayer.currentActivity.HideActivityIndicator()"));
		Assert.Equal(100, UserData.carrot);
		Assert.False(UserData.IsPurchasedItem("hat_crown"));

		ShopManager.BuyShopItem(ShopManager.FindShopItem("nose_clown"));
		game.Run("frames 1");
		Assert.Equal(10, UserData.carrot);
		Assert.True(UserData.IsPurchasedItem("nose_clown"));
		Assert.True(Shown(game, "nose_clown"));
	}

	[Fact]
	public void ACachedIconThatIsNoImageOrUnder16PixelsIsFetchedAgain()
	{
		Game game = new Game();
		string device = SystemInfo.deviceUniqueIdentifier, cached = game.data + "/cache/" + Uri.EscapeDataString("/static/icon.png");
		byte[] tiny = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 8, 0, 0, 0, 8 };
		foreach (byte[] bad in new[] { new byte[] { 1, 2, 3 }, tiny })
		{
			File.WriteAllBytes(cached, bad);
			Mark mark = new Mark(new Game(game.data, device), 0);
			Assert.True(mark.Has("warning: file is corrupt : /static/icon.png"));
			Assert.True(mark.Has("web: GET http://games.webhost.example/static/icon.png 200"));
			Assert.True(new FileInfo(cached).Length > 24);
		}
	}
}
