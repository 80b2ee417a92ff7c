// Stand-in for the game's web server (games.webhost.example/ipet_eltator/... and /static/...): users in memory, catalogue from catalogue.json.
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var config = app.Configuration;
int version = config.GetValue("version", 1);        // GetGameVersion; above 2 the game offers an update
int startCarrot = config.GetValue("start_carrot", 0); // coins of a user seen for the first time
int freeCash = config.GetValue("freecash", 20);      // coins of the once-a-day free cash

var catalogueText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalogue.json"));
var catalogue = JsonNode.Parse(catalogueText).AsObject();
int catalogueRevision = (int)catalogue["revision_id"];
var shopItems = Rows(catalogue["shop_items"]);
var paidItems = Rows(catalogue["paid_shop_items"]);
var icons = shopItems.Concat(paidItems).Select(r => (string)r["icon"]).Where(i => i != null)
	.Append("/static/icon.png").ToList();
icons.AddRange(icons.Select(HdPath).ToList());

var users = new Dictionary<string, User>();
object gate = new();

// Every reply is {"result": ...} first, then the fields the game reads.
IResult Reply(string result, params (string key, JsonNode value)[] fields)
{
	var o = new JsonObject { ["result"] = result };
	foreach (var (key, value) in fields) o[key] = value;
	return Results.Text(o.ToJsonString(), "application/json");
}

async Task<Dictionary<string, string>> Params(HttpRequest req)
{
	var p = req.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
	if (req.HasFormContentType)
		foreach (var f in await req.ReadFormAsync()) p[f.Key] = f.Value.ToString();
	return p;
}

User GetUser(Dictionary<string, string> p)
{
	if (!p.TryGetValue("id", out var id) || string.IsNullOrEmpty(id)) return null;
	if (!users.TryGetValue(id, out var u)) users[id] = u = new User { Carrot = startCarrot, Revision = 1 };
	return u;
}

JsonObject Purchased(IEnumerable<KeyValuePair<string, int>> items) => new()
{
	["header"] = new JsonArray("name", "amount"),
	["list"] = new JsonArray(items.Select(i => (JsonNode)new JsonArray(i.Key, i.Value)).ToArray()),
};

var api = app.MapGroup("/ipet_eltator");

api.MapGet("/GetGameVersion", () => Reply("success", ("version", version)));

api.MapGet("/GetShopData", (HttpRequest req) =>
{
	if (int.TryParse(req.Query["revision_id"], out var rev) && rev == catalogueRevision) return Reply("latest");
	var o = new JsonObject { ["result"] = "update" };
	foreach (var kv in catalogue) o[kv.Key] = kv.Value.DeepClone();
	return Results.Text(o.ToJsonString(), "application/json");
});

api.MapMethods("/GetUserData", ["GET", "POST"], async (HttpRequest req) =>
{
	var p = await Params(req);
	lock (gate)
	{
		var u = GetUser(p);
		if (u == null) return Reply("invalid_param");
		if (p.TryGetValue("revision_id", out var r) && int.TryParse(r, out var rev) && rev == u.Revision) return Reply("latest");
		return Reply("update", ("revision_id", u.Revision), ("carrot", u.Carrot), ("purchased_items", Purchased(u.Items)));
	}
});

api.MapMethods("/RequestFreeCash", ["GET", "POST"], async (HttpRequest req) =>
{
	var p = await Params(req);
	lock (gate)
	{
		var u = GetUser(p);
		if (u == null) return Reply("invalid_param");
		var today = DateOnly.FromDateTime(DateTime.Now);
		if (u.LastFreeCash == today) return Reply("already_received");
		u.LastFreeCash = today;
		u.Carrot += freeCash;
		u.Revision++;
		return Reply("success", ("carrot", u.Carrot), ("revision_id", u.Revision), ("freecash", freeCash));
	}
});

api.MapMethods("/BuyShopItem", ["GET", "POST"], async (HttpRequest req) =>
{
	var p = await Params(req);
	lock (gate)
	{
		var u = GetUser(p);
		if (u == null) return Reply("invalid_param");
		var item = shopItems.FirstOrDefault(r => (string)r["name"] == p.GetValueOrDefault("item"));
		if (item == null) return Reply("invalid_item");
		string name = (string)item["name"];
		int price = (int?)item["carrot_price"] ?? 0;
		if (u.Items.ContainsKey(name)) return Reply("already_purchased");
		if (u.Carrot < price) return Reply("not_enough_carrot");
		u.Carrot -= price;
		u.Items[name] = (int?)item["amount"] ?? 1;
		u.Revision++;
		// Only the item just bought: the game appends these rows to what it already holds.
		return Reply("success", ("revision_id", u.Revision), ("carrot", u.Carrot),
			("purchased_items", Purchased([new(name, u.Items[name])])));
	}
});

api.MapMethods("/BeginBuyPaidShopItem", ["GET", "POST"], async (HttpRequest req) =>
{
	var p = await Params(req);
	lock (gate)
	{
		var u = GetUser(p);
		if (u == null) return Reply("invalid_param");
		var pack = paidItems.FirstOrDefault(r => (string)r["name"] == p.GetValueOrDefault("item"));
		if (pack == null) return Reply("invalid_item");
		u.PendingPack = (string)pack["name"];
		return Reply("success");
	}
});

api.MapMethods("/CancelBuyPaidShopItem", ["GET", "POST"], async (HttpRequest req) =>
{
	var p = await Params(req);
	lock (gate)
	{
		var u = GetUser(p);
		if (u == null) return Reply("invalid_param");
		if (u.PendingPack == null) return Reply("not_begun");
		u.PendingPack = null;
		return Reply("success");
	}
});

api.MapMethods("/IAP_VerifyReceipt_Android", ["GET", "POST"], async (HttpRequest req) =>
{
	var p = await Params(req);
	lock (gate)
	{
		var u = GetUser(p);
		if (u == null) return Reply("invalid_param");
		if (u.PendingPack == null) return Reply("not_begun");
		if (p.GetValueOrDefault("item") != u.PendingPack) return Reply("invalid_item");
		var pack = paidItems.First(r => (string)r["name"] == u.PendingPack);
		// The game sends the store's signed data Base64-encoded; it must name the pack's product id.
		if (!Names(Decode(p.GetValueOrDefault("signeddata")), (string)pack["iap_productid"])) return Reply("invalid_receipt");
		u.PendingPack = null;
		u.Carrot += (int?)pack["amount"] ?? 0;
		u.Revision++;
		return Reply("success", ("revision_id", u.Revision), ("carrot", u.Carrot));
	}
});

app.MapGet("/static/{**path}", (string path) =>
	icons.Contains("/static/" + path)
		? Results.Bytes(BlankPng(path.Contains("@2x") ? 96 : 48), "image/png")
		: Results.NotFound());

app.Run();

// Rows of a {"header":[...],"list":[[...],...]} table as objects keyed by column.
static List<JsonObject> Rows(JsonNode table)
{
	var header = table["header"].AsArray().Select(h => (string)h).ToList();
	return table["list"].AsArray().Select(row =>
	{
		var o = new JsonObject();
		for (int i = 0; i < header.Count; i++) o[header[i]] = row[i]?.DeepClone();
		return o;
	}).ToList();
}

static string HdPath(string path)
{
	int dot = path.LastIndexOf('.');
	return dot < path.LastIndexOf('/') + 1 ? path + "@2x" : path[..dot] + "@2x" + path[dot..];
}

static string Decode(string b64)
{
	try { return Encoding.UTF8.GetString(Convert.FromBase64String(b64 ?? "")); }
	catch (FormatException) { return null; }
}

// True when the signed data is the product id itself or JSON holding it as a string value.
static bool Names(string signed, string productId)
{
	if (string.IsNullOrEmpty(signed) || string.IsNullOrEmpty(productId)) return false;
	if (signed.Trim() == productId) return true;
	try { return Holds(JsonNode.Parse(signed), productId); }
	catch (JsonException) { return false; }

	static bool Holds(JsonNode n, string v) => n switch
	{
		JsonObject o => o.Any(kv => kv.Value != null && Holds(kv.Value, v)),
		JsonArray a => a.Any(e => e != null && Holds(e, v)),
		JsonValue x => x.TryGetValue<string>(out var s) && s == v,
		_ => false,
	};
}

// A blank (transparent) RGBA PNG of size x size.
static byte[] BlankPng(int size)
{
	var ms = new MemoryStream();
	ms.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
	var ihdr = new byte[13];
	BigEndian(ihdr, 0, size); BigEndian(ihdr, 4, size);
	ihdr[8] = 8; ihdr[9] = 6; // 8-bit RGBA
	Chunk(ms, "IHDR", ihdr);
	var raw = new byte[size * (1 + size * 4)]; // filter byte 0 and zero pixels on each row
	var z = new MemoryStream();
	using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
	Chunk(ms, "IDAT", z.ToArray());
	Chunk(ms, "IEND", []);
	return ms.ToArray();

	static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
	static void Chunk(Stream s, string type, byte[] data)
	{
		var head = new byte[4]; BigEndian(head, 0, data.Length); s.Write(head);
		var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray(); s.Write(body);
		uint crc = 0xFFFFFFFF;
		foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1; }
		var c = new byte[4]; BigEndian(c, 0, (int)~crc); s.Write(c);
	}
}

class User
{
	public int Carrot;
	public int Revision;
	public Dictionary<string, int> Items = new();
	public DateOnly? LastFreeCash;
	public string PendingPack;
}
