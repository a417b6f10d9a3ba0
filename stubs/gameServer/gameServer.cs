// Stand-in for the Steampumpkins game server: answers the routes that the scripts call through APIWrapper, from players, sessions, inventories, garden pots and challenges kept in memory.
//
// Start: `gameServer.start(port)` in-process (port 0 picks a free port), or the program itself: Main listens on 127.0.0.1:STEAMPUMPKINS_PORT (default 5080).
// Item table: STEAMPUMPKINS_DATA/StreamingAssets/items.txt (else the first folder upward from the current folder, then from the program's folder, that holds StreamingAssets/).
//   The C lines are taken in the order of the categoryNames enum (shop/buy sends "cat" as that number; the first line is 0, as categoryNames.avatarBackground).
// Every answer is JSON; a failure answers a 4xx status with {"error":{"message":"<code> <text>"}}. GET and POST are alike; form fields come url-encoded in the body or the query.
// All routes but login, news, logout and debug/* need the header Sid of a login (else 401).
// Garden: pot N = row * 7 + column; state -2 locked, -1 empty, else the seed (itemSeeds id); time: seconds until grown (> 0), minus the seconds until rotten (< 0), 0 rotten.
//   Grow time = itemSeeds effect minutes * 60, less the fertilizer's effect percent; each watering (1 itemFuel <waterType>) skips a third of it; fertilizer lasts dungSeconds.
//
// Routes of the stand-in itself, to play the second player and the clock ("to" names the player):
//   debug/challenge      from (name, default "Rival"), to, denied=1 (already denied: the challenger is told once) -> {"id":N}
//   debug/friendRequest  from (default "Rival"), to -> {"id":<from's id>}
//   debug/match          from (default "Rival"), to: an active match, ends matchmaking -> {}
//   debug/news           id, news -> {"id":N,"news":"..."}
//   debug/give           to, cat (categoryNames name or number), id, amount (added, may be negative) -> the inventory
//   debug/advance        seconds: moves the server clock on (growth, rot, fertilizer, matchmaking, challenges) -> {"offset":s}
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public class gameServer
{
	class player
	{
		public int id, xp, elo = 1000, defeatedCountries, actions;
		public string name, email = "", password = "", avatar = "0,0,0,0,0,0,0,0";
		public bool beginner = true;
		public List<int> tutorial = new List<int>(), friendRequests = new List<int>();
		public Dictionary<string, Dictionary<string, int>> inventory = new Dictionary<string, Dictionary<string, int>>();
		public pot[] pots = new pot[21];
		public DateTime? matchmaking;
		public player match;
	}
	class pot { public int state = -2, dung = -1; public double full; public DateTime growEnd, dungEnd; }
	class challenge { public int id; public player from, to; public bool denied; public DateTime end; }
	class request { public player me; public string sid; public int n; public Dictionary<string, string> form = new Dictionary<string, string>(); }
	class fail : Exception { public int code; public fail(int _code, string _message) : base(_message) { code = _code; } }

	// settings
	public static string dataPath; // null: STEAMPUMPKINS_DATA, else searched upward
	public static double matchmakingSeconds = 15, challengeSeconds = 60, rotSeconds = 172800, dungSeconds = 86400;
	public static int maxActions = 10;
	public static string waterCategory = "itemFuel";

	public int port;
	public string baseUrl;

	static JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	HttpListener listener;
	Dictionary<string, Func<request, object>> routes;
	List<player> players = new List<player>();
	Dictionary<string, player> sessions = new Dictionary<string, player>();
	List<challenge> challenges = new List<challenge>();
	Dictionary<string, string[]> items = new Dictionary<string, string[]>(); // "category;id" -> fields of the I line
	List<string> categories = new List<string>();
	HashSet<string> transactions = new HashSet<string>();
	int nextID = 1, nextChallenge = 1, newsID = 1;
	string news = "Welcome to Steampumpkins!\\nThe game server stand-in is running.";
	public TimeSpan offset; // the clock's lead: debug/advance, or the host's frames
	DateTime now { get { return DateTime.UtcNow + offset; } }

	public static gameServer start(int _port)
	{
		if (_port == 0)
		{
			TcpListener _free = new TcpListener(IPAddress.Loopback, 0);
			_free.Start();
			_port = ((IPEndPoint)_free.LocalEndpoint).Port;
			_free.Stop();
		}
		gameServer _s = new gameServer { port = _port, baseUrl = "http://127.0.0.1:" + _port + "/" };
		_s.loadItems();
		_s.makeRoutes();
		_s.listener = new HttpListener();
		_s.listener.Prefixes.Add(_s.baseUrl);
		_s.listener.Start();
		new Thread(_s.loop) { IsBackground = true }.Start();
		return _s;
	}

	public void stop()
	{
		listener.Close();
	}

	public static void Main(string[] _args)
	{
		string _port = Environment.GetEnvironmentVariable("STEAMPUMPKINS_PORT");
		gameServer _s = start(string.IsNullOrEmpty(_port) ? 5080 : int.Parse(_port));
		Console.WriteLine("Steampumpkins game server stand-in on " + _s.baseUrl);
		Thread.Sleep(Timeout.Infinite);
	}

	// HTTP
	void loop()
	{
		while (true)
		{
			HttpListenerContext _c;
			try { _c = listener.GetContext(); } catch { return; }
			answer(_c);
		}
	}

	void answer(HttpListenerContext _c)
	{
		int _code = 200;
		string _json;
		try
		{
			request _r = new request { sid = _c.Request.Headers["Sid"] };
			parseForm(_c.Request.Url.Query.TrimStart('?'), _r.form);
			parseForm(new StreamReader(_c.Request.InputStream).ReadToEnd(), _r.form);
			string _path = _c.Request.Url.AbsolutePath.Trim('/');
			int _slash = _path.LastIndexOf('/');
			if (_slash > 0 && int.TryParse(_path.Substring(_slash + 1), out _r.n))
				_path = _path.Substring(0, _slash) + "/N";
			if (_r.sid != null)
				sessions.TryGetValue(_r.sid, out _r.me);
			if (!routes.TryGetValue(_path, out Func<request, object> _route))
				throw new fail(404, "route01 unknown route " + _path);
			if (_r.me == null && !(_path == "login" || _path == "news" || _path == "logout" || _path.StartsWith("debug/")))
				throw new fail(401, "sid01 not logged in");
			_json = JsonSerializer.Serialize(_route(_r), json);
		}
		catch (fail _f)
		{
			_code = _f.code;
			_json = JsonSerializer.Serialize(new { error = new { message = _f.Message } }, json);
		}
		catch (Exception _e)
		{
			_code = 500;
			_json = JsonSerializer.Serialize(new { error = new { message = "server01 " + _e.Message } }, json);
		}
		try
		{
			byte[] _bytes = Encoding.UTF8.GetBytes(_json);
			_c.Response.StatusCode = _code;
			_c.Response.ContentType = "application/json; charset=utf-8";
			_c.Response.ContentLength64 = _bytes.Length;
			_c.Response.OutputStream.Write(_bytes, 0, _bytes.Length);
			_c.Response.Close();
		}
		catch (Exception) { } // the client or the listener went away
	}

	static void parseForm(string _text, Dictionary<string, string> _form)
	{
		foreach (string _pair in _text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] _kv = _pair.Split('=', 2);
			_form[Uri.UnescapeDataString(_kv[0].Replace('+', ' '))] = _kv.Length > 1 ? Uri.UnescapeDataString(_kv[1].Replace('+', ' ')) : "";
		}
	}

	static string field(request _r, string _key)
	{
		return _r.form.TryGetValue(_key, out string _v) ? _v : "";
	}

	static int num(request _r, string _key)
	{
		return int.TryParse(field(_r, _key), out int _v) ? _v : throw new fail(400, "request01 " + _key + " missing");
	}

	// routes
	void makeRoutes()
	{
		routes = new Dictionary<string, Func<request, object>>
		{
			["login"] = login,
			["logout"] = _r => { if (_r.me != null) sessions.Remove(_r.sid); return new { }; },
			["user/rename"] = _r =>
			{
				string _name = field(_r, "name").Trim();
				if (_name.Length < 3) throw new fail(400, "login02 name too short");
				if (players.Any(_p => _p != _r.me && _p.name == _name)) throw new fail(409, "login03 name taken");
				_r.me.name = _name;
				Dictionary<string, object> _u = user(_r.me);
				_u["sid"] = _r.sid;
				return _u;
			},
			["user/setLoginInfo"] = _r =>
			{
				string _email = field(_r, "email").Trim();
				if (!_email.Contains('@')) throw new fail(400, "login05 invalid email");
				if (field(_r, "password").Length == 0) throw new fail(400, "login06 password missing");
				if (players.Any(_p => _p != _r.me && _p.email == _email)) throw new fail(409, "login07 email in use");
				_r.me.email = _email;
				_r.me.password = field(_r, "password");
				return new { email = _email };
			},
			["user/tutorial/N"] = _r =>
			{
				if (_r.n < 0 || _r.n > 10) throw new fail(400, "tutorial01 unknown tutorial");
				if (!_r.me.tutorial.Contains(_r.n)) _r.me.tutorial.Add(_r.n);
				return new { tutorial = _r.me.tutorial };
			},
			["news"] = _r => new { id = newsID, news },
			["notifications"] = _r => new { garden = _r.me.pots.Any(_p => _p.state >= 0 && _p.growEnd <= now), quest = false },
			["inventory"] = _r => _r.me.inventory,
			["gardenInventory"] = _r => _r.me.inventory,

			// challenges and friends
			["challenges"] = pollChallenges,
			["challenge"] = _r =>
			{
				player _other = players.FirstOrDefault(_p => _p != _r.me && _p.matchmaking > now);
				if (_other != null)
				{
					pair(_r.me, _other);
					pair(_other, _r.me);
				}
				else
					_r.me.matchmaking = now.AddSeconds(matchmakingSeconds);
				return new { };
			},
			["challenge/accept/N"] = _r =>
			{
				challenge _c = challenges.FirstOrDefault(_x => _x.id == _r.n && _x.to == _r.me && !_x.denied && _x.end > now) ?? throw new fail(404, "challenge01 challenge not found");
				challenges.Remove(_c);
				pair(_c.from, _r.me);
				return new { };
			},
			["challenge/deny/N"] = _r =>
			{
				challenge _c = challenges.FirstOrDefault(_x => _x.id == _r.n && _x.to == _r.me) ?? throw new fail(404, "challenge01 challenge not found");
				_c.denied = true;
				return new { };
			},
			["challenges/abort"] = _r =>
			{
				_r.me.matchmaking = null;
				challenges.RemoveAll(_c => _c.from == _r.me);
				return new { };
			},
			["friends/confirm/N"] = forgetRequest,
			["friends/deny/N"] = forgetRequest,

			// garden
			["garden"] = _r => new
			{
				pots = Enumerable.Range(0, 21).Select(_i => potJson(_r.me, _i)).ToArray(),
				harvester = new { rowsEnabled = Enumerable.Range(0, 3).Select(_row => amount(_r.me, "upgradeAmmofarmRow", _row) > 0).ToArray(), actions = _r.me.actions }
			},
			["garden/plant"] = _r =>
			{
				int _i = potIndex(num(_r, "pot")), _seed = num(_r, "plant");
				pot _p = _r.me.pots[_i];
				if (_p.state != -1) throw new fail(409, "garden01 pot is not free");
				if (_seed > 0) use(_r.me, "itemSeeds", _seed, "garden02 no seeds");
				_p.state = _seed;
				_p.full = growTime(_seed, dungType(_p));
				_p.growEnd = now.AddSeconds(_p.full);
				return potJson(_r.me, _i);
			},
			["garden/water"] = _r =>
			{
				int _i = potIndex(num(_r, "pot"));
				pot _p = _r.me.pots[_i];
				if (_p.state >= 0 && _p.growEnd > now)
				{
					use(_r.me, waterCategory, num(_r, "waterType"), "garden03 no water");
					_p.growEnd = _p.growEnd.AddSeconds(-_p.full / 3);
					if (_p.growEnd < now) _p.growEnd = now;
				}
				return potJson(_r.me, _i);
			},
			["garden/dung"] = _r =>
			{
				int _i = potIndex(num(_r, "pot")), _dung = num(_r, "dungType");
				pot _p = _r.me.pots[_i];
				if (_p.state < -1) throw new fail(409, "garden04 pot is locked");
				if (_dung > dungType(_p))
				{
					use(_r.me, "itemFertilizer", _dung, "garden05 no fertilizer");
					if (_p.state >= 0 && _p.growEnd > now)
					{
						double _full = growTime(_p.state, _dung);
						_p.growEnd = now.AddSeconds((_p.growEnd - now).TotalSeconds / _p.full * _full);
						_p.full = _full;
					}
					_p.dung = _dung;
					_p.dungEnd = now.AddSeconds(dungSeconds);
				}
				return potJson(_r.me, _i);
			},
			["garden/harvest/N"] = _r =>
			{
				pot _p = _r.me.pots[potIndex(_r.n)];
				if (_p.state >= 0 && _p.growEnd <= now)
				{
					if ((now - _p.growEnd).TotalSeconds < rotSeconds)
						add(_r.me, "itemAmmo", _p.state, 1);
					else if (amount(_r.me, "upgradeAmmofarmVessel", 0) > 0)
						_r.me.actions = Math.Min(maxActions, _r.me.actions + 2);
					_p.state = -1;
				}
				return potJson(_r.me, _r.n);
			},
			["garden/weed/N"] = _r =>
			{
				pot _p = _r.me.pots[potIndex(_r.n)];
				if (_p.state >= 0 && _p.growEnd > now) _p.state = -1;
				return potJson(_r.me, _r.n);
			},
			["garden/buyPot/N"] = _r =>
			{
				pot _p = _r.me.pots[potIndex(_r.n)];
				if (_p.state != -2) throw new fail(409, "garden06 pot already bought");
				charge(_r.me, "upgradeAmmofarmPot", 0);
				_p.state = -1;
				return user(_r.me);
			},

			// shop
			["shop/buy"] = _r =>
			{
				string _cat = catName(field(_r, "cat"));
				int _id = num(_r, "id");
				if (_cat.StartsWith("upgrade") && amount(_r.me, _cat, _id) > 0) throw new fail(409, "shop03 already owned");
				charge(_r.me, _cat, _id);
				if (_cat == "currencySoft" || _cat == "currencyHard")
					add(_r.me, _cat, 0, (int)effect(_cat, _id));
				else
					add(_r.me, _cat, _id, 1);
				return user(_r.me);
			},
			["buyHardCurrency"] = _r =>
			{
				string _trans = field(_r, "transId"), _amount = field(_r, "id");
				string _hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(_trans + "YOUR_PURCHASE_SALT" + _amount))).ToLowerInvariant();
				if (field(_r, "hash") != _hash) throw new fail(403, "iap01 wrong hash");
				if (!transactions.Add(_trans)) throw new fail(409, "iap02 transaction already booked");
				add(_r.me, "currencyHard", 0, (int)effect("currencyHard", num(_r, "id")));
				return new { transId = _trans, user = user(_r.me) };
			},

			// the stand-in's own routes (see the top)
			["debug/challenge"] = _r =>
			{
				challenge _c = new challenge { id = nextChallenge++, from = bot(_r), to = target(_r), denied = field(_r, "denied") == "1", end = now.AddSeconds(challengeSeconds) };
				challenges.Add(_c);
				return new { id = _c.id };
			},
			["debug/friendRequest"] = _r =>
			{
				player _from = bot(_r), _to = target(_r);
				if (!_to.friendRequests.Contains(_from.id)) _to.friendRequests.Add(_from.id);
				return new { id = _from.id };
			},
			["debug/match"] = _r =>
			{
				player _to = target(_r);
				pair(_to, bot(_r));
				return new { };
			},
			["debug/news"] = _r =>
			{
				newsID = num(_r, "id");
				news = field(_r, "news");
				return new { id = newsID, news };
			},
			["debug/give"] = _r =>
			{
				player _to = target(_r);
				add(_to, catName(field(_r, "cat")), num(_r, "id"), num(_r, "amount"));
				return _to.inventory;
			},
			["debug/advance"] = _r =>
			{
				offset += TimeSpan.FromSeconds(double.Parse(field(_r, "seconds"), CultureInfo.InvariantCulture));
				return new { offset = offset.TotalSeconds };
			},
		};
	}

	object login(request _r)
	{
		player _p;
		if (_r.form.ContainsKey("email"))
		{
			_p = players.FirstOrDefault(_x => _x.email.Length > 0 && _x.email == field(_r, "email").Trim() && _x.password == field(_r, "password"));
			if (_p == null) throw new fail(401, "login04 wrong email or password");
		}
		else
		{
			string _name = field(_r, "name").Trim();
			if (_name.Length == 0) throw new fail(400, "login01 name missing");
			_p = players.FirstOrDefault(_x => _x.name == _name) ?? newPlayer(_name);
		}
		string _sid = Guid.NewGuid().ToString("N");
		sessions[_sid] = _p;
		Dictionary<string, object> _u = user(_p);
		_u["sid"] = _sid;
		return _u;
	}

	// the poll: an active match, else matchmaking, else the challenge list and the friend requests
	object pollChallenges(request _r)
	{
		player _me = _r.me;
		if (_me.match != null)
		{
			player _enemy = _me.match;
			_me.match = null;
			return new { activeMatch = true, enemy = user(_enemy) };
		}
		if (_me.matchmaking != null)
		{
			double _rest = (_me.matchmaking.Value - now).TotalSeconds;
			if (_rest > 0) return new { matchmaking = Math.Round(_rest, 2) };
			_me.matchmaking = null;
		}
		challenges.RemoveAll(_c => !_c.denied && _c.end <= now);
		List<challenge> _list = challenges.Where(_c => _c.to == _me && !_c.denied).Concat(challenges.Where(_c => _c.from == _me && _c.denied)).ToList();
		challenges.RemoveAll(_c => _c.from == _me && _c.denied);
		return new
		{
			list = _list.Select(_c => new { id = _c.id, denied = _c.denied, timeRemaining = Math.Max(0, Math.Round((_c.end - now).TotalSeconds, 2)), user1 = user(_c.from), user2 = user(_c.to) }).ToArray(),
			friend = _me.friendRequests.Select(_id => new { user = user(players.First(_p => _p.id == _id)) }).ToArray()
		};
	}

	// a friend request confirmed or denied: the stand-in keeps no friend list, so either way it is gone
	object forgetRequest(request _r)
	{
		if (!_r.me.friendRequests.Remove(_r.n)) throw new fail(404, "friends01 no such friend request");
		return new { };
	}

	void pair(player _p, player _enemy)
	{
		_p.match = _enemy;
		_p.matchmaking = null;
	}

	// players
	player newPlayer(string _name)
	{
		player _p = new player { id = nextID++, name = _name };
		for (int i = 0; i < _p.pots.Length; ++i)
			_p.pots[i] = new pot { state = i < 7 ? -1 : -2 };
		add(_p, "currencySoft", 0, 500);
		add(_p, "currencyHard", 0, 20);
		foreach (string[] _item in items.Values.Where(_f => _f[1] == "itemSeeds" || _f[1] == "itemFertilizer" || _f[1] == waterCategory))
			add(_p, _item[1], int.Parse(_item[2]), 3);
		players.Add(_p);
		return _p;
	}

	Dictionary<string, object> user(player _p)
	{
		return new Dictionary<string, object>
		{
			["id"] = _p.id, ["name"] = _p.name, ["email"] = _p.email, ["xp"] = _p.xp, ["elo"] = _p.elo, ["defeatedCountries"] = _p.defeatedCountries,
			["avatar"] = _p.avatar, ["beginner"] = _p.beginner, ["tutorial"] = _p.tutorial, ["inventory"] = _p.inventory
		};
	}

	player target(request _r)
	{
		string _name = field(_r, "to");
		return players.FirstOrDefault(_p => _p.name == _name) ?? throw new fail(404, "debug01 no player " + _name);
	}

	player bot(request _r)
	{
		string _name = field(_r, "from").Length > 0 ? field(_r, "from") : "Rival";
		return players.FirstOrDefault(_p => _p.name == _name) ?? newPlayer(_name);
	}

	// inventory and prices
	static int amount(player _p, string _cat, int _id)
	{
		return _p.inventory.TryGetValue(_cat, out Dictionary<string, int> _items) && _items.TryGetValue(_id.ToString(), out int _n) ? _n : 0;
	}

	static void add(player _p, string _cat, int _id, int _delta)
	{
		if (!_p.inventory.ContainsKey(_cat)) _p.inventory[_cat] = new Dictionary<string, int>();
		_p.inventory[_cat][_id.ToString()] = amount(_p, _cat, _id) + _delta;
	}

	static void use(player _p, string _cat, int _id, string _error)
	{
		if (amount(_p, _cat, _id) < 1) throw new fail(402, _error);
		add(_p, _cat, _id, -1);
	}

	void charge(player _p, string _cat, int _id)
	{
		string[] _f = items.TryGetValue(_cat + ";" + _id, out string[] _x) ? _x : throw new fail(404, "shop02 unknown item " + _cat + " " + _id);
		string _currency = _f[4] == "hard" ? "currencyHard" : "currencySoft";
		int _price = int.Parse(_f[3]);
		if (amount(_p, _currency, 0) < _price) throw new fail(402, "shop01 not enough money");
		add(_p, _currency, 0, -_price);
	}

	double effect(string _cat, int _id)
	{
		return items.TryGetValue(_cat + ";" + _id, out string[] _f) ? double.Parse(_f[5], CultureInfo.InvariantCulture) : 0;
	}

	string catName(string _s)
	{
		if (!int.TryParse(_s, out int _i)) return _s;
		return _i >= 0 && _i < categories.Count ? categories[_i] : throw new fail(404, "shop02 unknown category " + _s);
	}

	void loadItems()
	{
		string _dir = dataPath ?? Environment.GetEnvironmentVariable("STEAMPUMPKINS_DATA");
		if (string.IsNullOrEmpty(_dir)) _dir = findData(Directory.GetCurrentDirectory()) ?? findData(AppContext.BaseDirectory);
		string _file = _dir == null ? "" : Path.Combine(_dir, "StreamingAssets", "items.txt");
		if (!File.Exists(_file))
		{
			Console.Error.WriteLine("game server stand-in: no StreamingAssets/items.txt, no item is for sale");
			return;
		}
		foreach (string _line in File.ReadAllLines(_file))
		{
			string[] _f = _line.Split(';').Select(_s => _s.Trim()).ToArray();
			if (_f[0] == "C" && _f.Length > 1) categories.Add(_f[1]);
			else if (_f[0] == "I" && _f.Length > 5) items[_f[1] + ";" + _f[2]] = _f;
		}
	}

	static string findData(string _start)
	{
		for (DirectoryInfo _d = new DirectoryInfo(_start); _d != null; _d = _d.Parent)
			if (Directory.Exists(Path.Combine(_d.FullName, "StreamingAssets"))) return _d.FullName;
		return null;
	}

	// garden
	double growTime(int _seed, int _dung)
	{
		double _t = Math.Max(1, effect("itemSeeds", _seed) * 60);
		return _dung >= 0 ? _t * (1 - effect("itemFertilizer", _dung) / 100) : _t;
	}

	int dungType(pot _p)
	{
		return _p.dung >= 0 && _p.dungEnd > now ? _p.dung : -1;
	}

	static int potIndex(int _i)
	{
		return _i >= 0 && _i < 21 ? _i : throw new fail(404, "garden07 no pot " + _i);
	}

	object potJson(player _me, int _i)
	{
		pot _p = _me.pots[_i];
		double _t = 0;
		if (_p.state >= 0)
		{
			double _rest = (_p.growEnd - now).TotalSeconds;
			_t = _rest > 0 ? Math.Max(0.01, Math.Round(_rest, 2)) : _rest + rotSeconds > 0 ? Math.Min(-0.01, -Math.Round(_rest + rotSeconds, 2)) : 0;
		}
		int _dung = dungType(_p);
		return new { id = _i, state = _p.state, time = _t, dung = new { type = _dung, time = _dung >= 0 ? Math.Round((_p.dungEnd - now).TotalSeconds, 2) : 0 } };
	}
}
