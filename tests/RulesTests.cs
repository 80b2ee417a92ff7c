// Tests of the rules the shop and the touches rest on: user data parsing, costume slots, touch rects.
using UnityEngine;
using Xunit;

/// <summary>The rules the shop and the touches rest on, through the game's own code.</summary>
public class RulesTests
{
	[Fact]
	public void UserDataParseKeepsWholeRowsAndRefusesAReplyWithoutCoins()
	{
		Assert.True(UserData.ParseUserData(new JSONObject("{\"revision_id\":7,\"carrot\":30,\"purchased_items\":{\"header\":[\"name\",\"amount\"],\"list\":[[\"hat_crown\",1],[\"broken\"],[\"nose_clown\",2]]}}")));
		Assert.Equal(7, UserData.revision_id);
		Assert.Equal(30, UserData.carrot);
		Assert.Equal(new[] { "hat_crown", "nose_clown" }, UserData.purchased_items.Cast<PurchasedItem>().Select(i => i.name));
		Assert.Equal(2, ((PurchasedItem)UserData.purchased_items[1]).amount);

		Assert.False(UserData.ParseUserData(new JSONObject("{\"revision_id\":8,\"purchased_items\":{\"header\":[\"name\"],\"list\":[]}}")));
		Assert.Equal(7, UserData.revision_id);
		Assert.Equal(2, UserData.purchased_items.Count);
	}

	[Fact]
	public void CostumeItemsOverlapOnlyOnASharedSlot()
	{
		GameObject go = new GameObject("costumes");
		CostumeItem hat = go.AddComponent<CostumeItem>(), crown = go.AddComponent<CostumeItem>(), glasses = go.AddComponent<CostumeItem>(), none = go.AddComponent<CostumeItem>();
		hat.occupy_slots = new[] { OccupySlotType.Hat };
		crown.occupy_slots = new[] { OccupySlotType.Nose, OccupySlotType.Hat };
		glasses.occupy_slots = new[] { OccupySlotType.Glasses };
		none.occupy_slots = new OccupySlotType[0];
		Assert.True(hat.IsOverlapped(crown));
		Assert.False(hat.IsOverlapped(glasses));
		Assert.False(hat.IsOverlapped(hat));
		Assert.False(none.IsOverlapped(hat));
	}

	[Fact]
	public void TouchesCountOnTheEdgesOfARectWithYFlipped()
	{
		// On the 960-tall screen a touch at y 959 is GUI row 0.
		Rect r = new Rect(10, 0, 100, 50);
		Assert.True(EtcModule.InvYPtInRect(r, new Vector2(10, 959)));
		Assert.True(EtcModule.InvYPtInRect(r, new Vector2(110, 909)));
		Assert.False(EtcModule.InvYPtInRect(r, new Vector2(110.5f, 909)));
		Assert.False(EtcModule.InvYPtInRect(r, new Vector2(50, 908)));
		Assert.False(EtcModule.InvYPtInRect(r, new Vector2(9, 930)));
	}
}
