// Stand-in for the game's API server: the in-memory game state (seeded from seed.json) and one handler per
// endpoint of shared/API.md. Error conventions per reply class: A = "Error":{"ErrorCode","ErrorMessage"},
// B = "Error":false or an error object, C/D = "Error":true|false (D with DataResponse.error).
using System.Text.Json;
using System.Text.Json.Nodes;

class Player
{
    public int Id, Logins; public double Balance; public JsonNode Notification;
    public string Username, Password, Name, Firstname, Lastname, Email, Cellular, Nickname, Level, Gender, BirthDate,
        FacebookId, Registered, Updated, LastLogin, About = "";
    public string Avatar => $"https://game.example/img/avatars/{Id}.png";
}
class Match { public int Id; public string Time, Home, Away, Outcome; public double[] Odds; public bool Void, Jolly; }
class Coupon { public int Id, Days; public string Name, Description; public double Amount, JollyMultiplier, JollyCost; public bool Jackpot; public Match[] Detail; }
class Purchase { public int Id, PlayerId, CouponId; public double Amount; public string Date; public Dictionary<int, int> Picks = new(); }
class Bet { public int Id, PlayerId, Crediti; public string Type; public BetRow[] Rows; }
class BetRow { public int M; public string O; }
class Row { public int P; public double Score; public Dictionary<string, int> Specials = new(); }
class Prize { public int Id, From, To; public string Name, Description; public double MinScore; }
class Standing { public int Id; public string Name, Period; public bool Fantabetting; public List<Row> Rows = new(); public Prize[] Prizes = []; }
class Group { public int Id, Owner; public string Name, Description = "", Created; public List<int> Members = new(); }
class News { public string Title, Content, Date; }
class Seed
{
    public List<Player> Players; public List<Coupon> Coupons; public List<Purchase> Purchases; public List<Bet> Bets;
    public List<Standing> Standings; public List<Group> Groups; public List<News> News; public List<int[]> Follows; public JsonObject Credits;
}

/// <summary>Request body: field look-up by name (case-insensitive), numbers accepted as numbers or strings.</summary>
class Req
{
    readonly JsonObject o;
    public Req(string body)
    {
        try { o = JsonNode.Parse(body, new JsonNodeOptions { PropertyNameCaseInsensitive = true }) as JsonObject; } catch (JsonException) { }
        o ??= new JsonObject(new JsonNodeOptions { PropertyNameCaseInsensitive = true });
    }
    public JsonNode N(string k) => o[k];
    public string S(string k) => o[k]?.ToString();
    public int I(string k) => Int(o[k]);
    public static int Int(JsonNode n) => int.TryParse(n?.ToString(), out var v) ? v : 0;
    public double D(string k) => double.TryParse(S(k), out var v) ? v : 0;
    public bool? B(string k) => bool.TryParse(S(k), out var v) ? v : null;
    public IEnumerable<T> Page<T>(IEnumerable<T> list) => list.Skip(Math.Max(0, I("Skip"))).Take(o.ContainsKey("Take") ? Math.Max(0, I("Take")) : 15);
}

class Game
{
    static readonly string[] Res = ["1", "X", "2"], Trophies = ["Scudetto", "Coppa", "Medaglia", "Stella"];
    readonly Seed s;
    readonly Dictionary<string, int> tokens = new();
    static string F(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss");
    static string M2(double d) => d.ToString("0.00");

    public Game(string seed)
    {
        s = JsonSerializer.Deserialize<Seed>(seed, new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
        foreach (var p in s.Purchases) p.Date ??= F(new[] { Day(Coupon(p.CouponId)), DateTime.Today }.Min().AddDays(-1).AddHours(12));
    }

    // ---- derived facts ----
    Player P(int id) => s.Players.FirstOrDefault(p => p.Id == id);
    Coupon Coupon(int id) => s.Coupons.FirstOrDefault(c => c.Id == id);
    static DateTime Day(Coupon c) => DateTime.Today.AddDays(c.Days);
    static DateTime Time(Coupon c, Match m) => Day(c) + TimeSpan.Parse(m.Time);
    (Coupon C, Match M) Line(int matchId) => s.Coupons.SelectMany(c => c.Detail.Select(m => (c, m))).FirstOrDefault(x => x.m.Id == matchId);
    static bool Settled(Coupon c) => c.Days < 0;
    static string Pick(int resultId) => Res[Math.Clamp(resultId % 10 - 1, 0, 2)];
    static double Odd(Match m, int resultId) => m.Odds[Math.Clamp(resultId % 10 - 1, 0, 2)];
    static string Image(string kind, int id) => $"https://game.example/img/{kind}/{id}.png";
    IEnumerable<Purchase> Played(int pid) => s.Purchases.Where(x => x.PlayerId == pid).OrderByDescending(x => x.Id);

    /// <summary>Exact results, points and trophy of a purchase; nulls while its coupon is not settled.</summary>
    (int? Ok, double? Score, string Special) Outcome(Purchase x)
    {
        var c = Coupon(x.CouponId);
        if (!Settled(c)) return (null, null, "");
        var lines = c.Detail.Where(m => !m.Void).ToList();
        var ok = lines.Where(m => x.Picks.TryGetValue(m.Id, out var r) && Pick(r) == m.Outcome).ToList();
        var miss = lines.Count - ok.Count;
        var score = Math.Round(ok.Sum(m => Odd(m, x.Picks[m.Id])) * x.Amount * (miss == 0 ? 2 : 1), 2);
        return (ok.Count, score, ok.Count > 0 && miss < 4 ? Trophies[miss] : "");
    }

    /// <summary>Odds, settlement and signed balance of a fantabetting slip (a Bancata pays the opposite way).</summary>
    (double Quota, bool Open, bool Win, int Ok, double Balance) Slip(Bet b)
    {
        var rows = b.Rows.Select(r => Line(r.M)).ToList();
        var live = b.Rows.Zip(rows).Where(x => !x.Second.M.Void).ToList();
        var quota = Math.Round(live.Aggregate(1.0, (q, x) => q * x.Second.M.Odds[Array.IndexOf(Res, x.First.O)]), 2);
        var open = rows.Any(x => !Settled(x.C));
        var ok = live.Count(x => x.First.O == x.Second.M.Outcome);
        var betWins = !open && ok == live.Count;
        var win = !open && (b.Type == "Bancata" ? !betWins : betWins);
        var bal = open ? 0 : b.Type == "Bancata" ? (win ? b.Crediti : -b.Crediti * (quota - 1)) : (win ? b.Crediti * (quota - 1) : -b.Crediti);
        return (quota, open, win, ok, Math.Round(bal, 2));
    }

    List<(Row R, int Pos)> Ranking(Standing st) => st.Rows.OrderByDescending(r => r.Score).Select((r, i) => (r, i + 1)).ToList();
    Standing Std(bool fb, string period) => s.Standings.FirstOrDefault(x => x.Fantabetting == fb && x.Period == period);
    Prize PrizeFor(Standing st, int pos, double score) => st.Prizes.FirstOrDefault(z => z.From <= pos && pos <= z.To && score >= z.MinScore);
    static (DateTime From, DateTime To) Validity(Standing st) => st.Period == "mensile"
        ? (new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddSeconds(-1))
        : (new DateTime(DateTime.Today.Year, 1, 1), new DateTime(DateTime.Today.Year + 1, 1, 1).AddSeconds(-1));

    // ---- reply envelopes ----
    static object OkA(object data, int count) => new { RecordsCount = count, DataResponse = data, Error = new { ErrorCode = 0, ErrorMessage = "" } };
    static object ErrA(int code, string msg, object data = null) => new { RecordsCount = 0, DataResponse = data, Error = new { ErrorCode = code, ErrorMessage = msg } };
    static object OkB(object data) => new { DataResponse = data, Error = false };
    static object ErrB(string field, string msg) => new { DataResponse = (object)null, Error = new Dictionary<string, string[]> { [field] = [msg] } };
    static object ErrMsg(string msg) => new { DataResponse = (object)null, Error = new { ErrorMessage = msg } };
    static object ErrD(int n, string msg) => new { Error = true, DataResponse = new { error = new { ErrorNumber = n, ErrorDescription = msg }, list = new { balance = "0", table = Array.Empty<object>() }, totals = 0 } };

    // ---- JSON shapes ----
    static object ResultJson(Match m, int k) => new { Id = m.Id * 10 + k + 1, Result = Res[k], Quota = m.Odds[k], Order = k + 1, OutcomeHash = $"{m.Id}-{Res[k]}" };
    static string TeamImage(string team) => team.ToLowerInvariant().Replace(' ', '-') + ".png";
    static object MatchJson(Coupon c, Match m) => new
    {
        m.Id, MatchId = 1000 + m.Id, MatchTime = F(Time(c, m)), HomeTeam = m.Home, HomeTeamImage = TeamImage(m.Home), AwayTeam = m.Away,
        AwayTeamImage = TeamImage(m.Away), ClassId = "1X2", ClassName = "Esito finale", m.Jolly, c.JollyMultiplier, c.JollyCost,
        Order = Array.IndexOf(c.Detail, m) + 1, Results = Enumerable.Range(0, 3).Select(k => ResultJson(m, k))
    };
    static object CouponJson(Coupon c) => new
    {
        c.Id, c.Name, c.Description, Image = Image("coupons", c.Id), ValidFrom = F(Day(c).AddDays(-7)), ValidTo = F(Day(c).AddDays(1).AddSeconds(-1)),
        PlayableFrom = F(Day(c).AddDays(-7)), PlayableTo = F(c.Detail.Min(m => Time(c, m)).AddMinutes(-15)), PointsInDate = F(Day(c).AddDays(1)),
        BonufProfileId = 1, BonusProfile = new { Id = 1, Name = "Base", Description = "Punti doppi con tutti i risultati esatti",
            Detail = new[] { new { Id = 1, EventsOkFrom = c.Detail.Count(m => !m.Void), EventsOkTo = c.Detail.Count(m => !m.Void), Multiplier = 2.0 } } },
        FixedAmount = c.Amount, MinAmount = c.Amount, MaxAmount = c.Amount, c.JollyMultiplier, c.JollyCost, Order = c.Id, c.Jackpot,
        Detail = c.Detail.Select(m => MatchJson(c, m))
    };
    static object ProfileJson(Player p) => new
    {
        id = p.Id, user_id = p.Id, firstname = p.Firstname, lastname = p.Lastname, about = p.About, gender = p.Gender, birth_date = p.BirthDate,
        fiscal_code = "", cellular = p.Cellular, avatar = p.Avatar, fanta_id = p.Id, fanta_level = p.Level ?? "", cover = "",
        created_at = p.Registered, updated_at = p.Updated ?? p.Registered
    };
    static object UserJson(Player p) => new { id = p.Id, name = p.Name, username = p.Username, email = p.Email, created_at = p.Registered, updated_at = p.Updated ?? p.Registered, profile = ProfileJson(p) };
    static object GroupJson(Group g) => new { id = g.Id, user_id = g.Owner, name = g.Name, description = g.Description, image = Image("groups", g.Id), members = g.Members.Count, created_at = g.Created, updated_at = g.Created };
    static object SpecialJson(string name, int count, int okFrom) => new
    {
        Special = new { Id = Array.IndexOf(Trophies, name) + 1, Description = name, ResultsOkFrom = okFrom, ResultsOkTo = okFrom, Jolly = false, ValueScale = 1 },
        Count = count
    };
    static object StandingJson(Standing st) => new { st.Id, st.Name, ValidFromDate = Validity(st).From, ValidToDate = Validity(st).To, DateUpdate = DateTime.Today.AddHours(8) };
    object RowJson(Standing st, Row r, int pos)
    {
        var p = P(r.P); var prize = PrizeFor(st, pos, r.Score);
        var (fb, bank) = (FbStats(r.P, "Puntata"), FbStats(r.P, "Bancata"));
        return new
        {
            Player = new { p.Id, NickName = p.Nickname, p.Avatar }, Date = F(DateTime.Today.AddHours(8)), Position = pos, r.Score,
            Prize = prize == null ? null : new { prize.Id, prize.Name, Thumb = Image("prizes", prize.Id) },
            Specials = r.Specials.Select(x => SpecialJson(x.Key, x.Value, 10 - Array.IndexOf(Trophies, x.Key))),
            ElementoClassifica_FB_Giocati = $"{fb.Played}", ElementoClassifica_FB_Vinti = $"{fb.Won}", ElementoClassifica_FB_Have = M2(fb.Have), ElementoClassifica_FB_Give = M2(fb.Give),
            ElementoClassifica_FBBanco_Giocati = $"{bank.Played}", ElementoClassifica_FBBanco_Vinti = $"{bank.Won}", ElementoClassifica_FBBanco_Have = M2(bank.Have), ElementoClassifica_FBBanco_Give = M2(bank.Give),
            ElementoClassifica_SumHave = M2(fb.Have + bank.Have), ElementoClassifica_SumGive = M2(fb.Give + bank.Give),
            IsSellaTix = !st.Fantabetting, RowColor = "", Previous = (object)null
        };
    }
    (int Played, int Won, double Have, double Give) FbStats(int pid, string type)
    {
        var done = s.Bets.Where(b => b.PlayerId == pid && b.Type == type).Select(Slip).Where(x => !x.Open).ToList();
        return (done.Count, done.Count(x => x.Win), done.Where(x => x.Balance > 0).Sum(x => x.Balance), -done.Where(x => x.Balance < 0).Sum(x => x.Balance));
    }

    // ---- API ----
    public object Api(string path, Req r)
    {
        var me = P(r.I("PlayerId"));
        switch (path)
        {
            case "/api/user": return Login(r);
            case "/api/gettoken":
                if (me == null) return ErrA(404, "Giocatore inesistente");
                var token = Guid.NewGuid().ToString("N")[..16];
                tokens[token] = me.Id;
                return new { RecordsCount = 1, DataResponse = token, Error = new { ErrorCode = 0, ErrorMessage = "" } };
            case "/api/getlogininfo":
                if (me == null) return ErrA(401, "Sessione scaduta, effettua di nuovo il login");
                return OkA(new { me.Nickname, me.Avatar, me.Balance, Registered = new { date = me.Registered + ".000000", timezone_type = 3, timezone = "Europe/Rome" } }, 1);
            case "/api/register": return Register(r);
            case "/api/statement":
                if (me == null) return ErrA(404, "Giocatore inesistente");
                var rows = Played(me.Id).Select(x => new
                {
                    x.Id, Date = DateTime.Parse(x.Date), Causal = new { Id = 2, Description = "Acquisto schedina" }, Description = Coupon(x.CouponId).Name,
                    AmountHave = 0.0, AmountGive = x.Amount, CouponPurchasedId = x.Id
                }).ToList();
                return OkA(new { me.Balance, Rows = r.Page(rows) }, rows.Count);
            case "/api/coupons":
                if (me == null) return ErrA(404, "Giocatore inesistente", Array.Empty<object>());
                var coupons = s.Coupons.Where(c => !Settled(c) || r.B("WithPlayed") == true && me != null && Played(me.Id).Any(x => x.CouponId == c.Id))
                    .OrderBy(c => c.Days).ToList();
                return OkA(r.Page(coupons).Select(CouponJson), coupons.Count);
            case "/api/coupons/purchase": return Purchase(r, me);
            case "/api/coupons/getpurchasedlist":
                if (me == null) return ErrA(404, "Giocatore inesistente", Array.Empty<object>());
                var bought = Played(me.Id).ToList();
                return OkA(r.Page(bought).Select(x =>
                {
                    var c = Coupon(x.CouponId); var o = Outcome(x);
                    return new
                    {
                        CouponPurchasedId = x.Id, CouponId = c.Id, CouponName = c.Name, CouponDescription = c.Description, CouponImage = Image("coupons", c.Id),
                        CouponPointsInDate = F(Day(c).AddDays(1)), DatePurchased = x.Date, x.Amount, ResultsOk = o.Ok, Verified = o.Ok != null, o.Score,
                        Specials = o.Special == "" ? [] : new[] { SpecialJson(o.Special, 1, o.Ok ?? 0) }
                    };
                }), bought.Count);
            case "/api/coupons/getpurchased":
                var buy = me == null ? null : Played(me.Id).FirstOrDefault(x => x.CouponId == r.I("CouponId"));
                if (buy == null) return ErrA(404, "Giocata inesistente");
                var bc = Coupon(buy.CouponId); var bo = Outcome(buy);
                return OkA(new
                {
                    Coupon = CouponJson(bc), PlayerId = me.Id, DatePurchased = buy.Date, Amount = (int)Math.Round(buy.Amount), ResultsOk = bo.Ok,
                    Verified = bo.Ok != null, Score = bo.Score,
                    Detail = bc.Detail.Select(m => new
                    {
                        Match = MatchJson(bc, m), Result = m.Outcome == null ? null : ResultJson(m, Array.IndexOf(Res, m.Outcome)), Result2 = (object)null,
                        Bet = buy.Picks.TryGetValue(m.Id, out var pick) ? ResultJson(m, pick % 10 - 1) : null
                    }),
                    Specials = bo.Special == "" ? [] : new[] { SpecialJson(bo.Special, 1, bo.Ok ?? 0) }
                }, 1);
            case "/api/content/news":
                if (me == null) return ErrB("news", "Giocatore inesistente");
                return new { RecordsCount = s.News.Count, DataResponse = r.Page(s.News.Select((n, i) => new { title = n.Title, content = n.Content, image = Image("news", i + 1), date = n.Date })), Error = false };
            case "/api/content/credit":
                if (me == null) return ErrB("credits", "Giocatore inesistente");
                var offers = s.Credits.DeepClone();
                offers["inviting"]["description"] = $"{offers["inviting"]["description"]}: codice invito {me.Username.ToUpperInvariant()}";
                return OkB(offers);
            case "/api/isfollower":
                if (me == null || P(r.I("FollowId")) == null) return ErrMsg("Giocatore inesistente");
                return OkB(new { is_following = Follows(me.Id, r.I("FollowId")) ? 1 : 0 });
            case "/api/follow":
            case "/api/unfollow":
                var target = r.I("Following");
                if (me == null || P(target) == null) return ErrMsg("Giocatore inesistente");
                if (path == "/api/unfollow")
                {
                    if (!Follows(me.Id, target)) return ErrMsg("Non segui questo giocatore");
                    s.Follows.RemoveAll(f => f[0] == me.Id && f[1] == target);
                    return OkB(new { followed = false, unfollowed = true });
                }
                if (target == me.Id) return ErrMsg("Non puoi seguire te stesso");
                if (Follows(me.Id, target)) return ErrMsg("Esistente");
                s.Follows.Add([me.Id, target]);
                return OkB(new { followed = true, unfollowed = false });
            case "/api/groups":
                if (me == null) return ErrB("groups", "Giocatore inesistente");
                var mine = r.Page(s.Groups.Where(g => g.Owner == me.Id || g.Members.Contains(me.Id)).OrderBy(g => g.Name)).Select(GroupJson).ToList();
                return OkB(new { count = mine.Count, sort = "name", groups = mine });
            case "/api/groups/details":
                var grp = s.Groups.FirstOrDefault(g => g.Id == r.I("GroupId"));
                if (grp == null) return ErrB("group_id", "Lega inesistente");
                return OkB(new { group = GroupJson(grp), users = r.Page(grp.Members.Select(P)).Select(UserJson) });
            case "/api/groups/add":
                var g2 = s.Groups.FirstOrDefault(g => g.Id == r.I("GroupId"));
                var add = r.I("PlayerIdToAdd");
                if (g2 == null) return ErrB("group_id", "Lega inesistente");
                if (P(add) == null) return ErrB("player_id", "Giocatore inesistente");
                if (me == null || g2.Owner != me.Id) return ErrB("group_id", "Solo il creatore della lega può aggiungere giocatori");
                if (g2.Members.Contains(add)) return ErrB("player_id", "Il giocatore fa già parte della lega");
                g2.Members.Add(add);
                return OkB(new { UserId = add, GroupId = g2.Id });
            case "/api/member/search":
            case "/api/member":
                var text = (r.S("Search") ?? "").Trim();
                var found = s.Players.Where(p => new[] { p.Name, p.Username, p.Firstname, p.Lastname, p.Nickname }
                    .Any(f => f != null && f.Contains(text, StringComparison.OrdinalIgnoreCase))).OrderBy(p => p.Name).ToList();
                return OkB(new { count = found.Count, sort = "name", search = text, users = r.Page(found).Select(UserJson) });
            case "/api/profile/getlistdata": return ListData(r, me);
            case "/api/profile/playedlist":
                if (me == null) return new { Error = true, DataResponse = new { list = Array.Empty<object>(), totals = 0 } };
                var played = Played(me.Id).ToList();
                var take = r.I("Take") > 0 ? r.I("Take") : 15;
                return new
                {
                    Error = false,
                    DataResponse = new
                    {
                        list = played.Skip(Math.Max(0, r.I("Skip")) + (Math.Max(1, r.I("Page")) - 1) * take).Take(take).Select(x =>
                        {
                            var c = Coupon(x.CouponId); var o = Outcome(x);
                            return new
                            {
                                SellatixId = x.Id, Giocata_Data = x.Date, Giocata_Descrizione_Pronostico = c.Name, Giocata_Crediti = x.Amount.ToString("0.##"),
                                Giocata_Risultati_Esatti = o.Ok, Giocata_Jolly_Ok = (bool?)null, Giocata_Punti_Assegnati = (o.Score ?? 0).ToString("0.##"),
                                GiocabileForReal = false, PronosticoImage = Image("coupons", c.Id),
                                Specials = new { ElementoSpecial = new { ElementoSpecial_Nome = o.Special, ElementoSpecial_Quantita = o.Special == "" ? 0 : 1 } }
                            };
                        }),
                        totals = played.Count
                    }
                };
            case "/api/profile/statistics": return Statistics(me);
            case "/api/profile/update":
                if (me == null) return new { DataResponse = (object)null, Error = new { ErrorCode = 5, ErrorMessage = "Giocatore inesistente" } };
                if (r.S("Password") is string pw && pw.Length < 6) return new { DataResponse = (object)null, Error = new { ErrorCode = 2, ErrorMessage = "Password troppo corta" } };
                me.Firstname = r.S("Firstname") ?? me.Firstname; me.Lastname = r.S("Lastname") ?? me.Lastname;
                me.Cellular = r.S("Cellular") ?? me.Cellular; me.Password = r.S("Password") ?? me.Password;
                me.Notification = r.N("Notification")?.DeepClone() ?? me.Notification; me.Updated = F(DateTime.Now);
                return OkB(new
                {
                    id = me.Id, user_id = me.Id, firstname = me.Firstname, lastname = me.Lastname, about = me.About, gender = me.Gender, birth_date = me.BirthDate,
                    fiscal_code = "", cellular = me.Cellular, cell_coupon = 0, avatar = me.Avatar, fanta_id = me.Id, fanta_level = me.Level ?? "", cover = "",
                    created_at = me.Registered, updated_at = me.Updated, notification = me.Notification,
                    user = new
                    {
                        id = me.Id, name = me.Name, username = me.Username, email = me.Email, referrer_id = (object)null, referral_code = me.Username.ToUpperInvariant(),
                        login_count = me.Logins, last_login_at = me.LastLogin, created_at = me.Registered, updated_at = me.Updated
                    },
                    username = me.Username, name = me.Name
                });
            case "/api/standings/getlist":
                var fbOnly = r.B("Fantabetting");
                var list = s.Standings.Where(x => fbOnly == null || x.Fantabetting == fbOnly).ToList();
                return OkA(r.Page(list).Select(StandingJson), list.Count);
            case "/api/standings/getdetail":
                var st = s.Standings.FirstOrDefault(x => x.Id == r.I("StandingId"));
                if (st == null) return ErrA(1, "Classifica inesistente", Array.Empty<object>());
                var rank = Ranking(st);
                if (r.I("PlayerId") != 0) rank = rank.Where(x => x.R.P == r.I("PlayerId")).ToList();
                return OkA(r.Page(rank).Select(x => RowJson(st, x.R, x.Pos)), rank.Count);
            case "/api/standings/getprizes":
                var sp = s.Standings.FirstOrDefault(x => x.Id == r.I("StandingId"));
                if (sp == null) return ErrA(1, "Classifica inesistente", Array.Empty<object>());
                return OkA(r.Page(sp.Prizes).Select(z => new { z.Id, z.Name, z.Description, Thumb = Image("prizes", z.Id), PoitionFrom = z.From, PoitionTo = z.To, z.MinScore }), sp.Prizes.Length);
            case "/api/standings/getplayerhistory":
                if (me == null) return ErrA(404, "Giocatore inesistente", Array.Empty<object>());
                var hist = s.Standings.SelectMany(x => Ranking(x).Where(y => y.R.P == me.Id).Select(y => new { Standing = StandingJson(x), StandingData = RowJson(x, y.R, y.Pos) })).ToList();
                return OkA(r.Page(hist), hist.Count);
        }
        return null;
    }

    bool Follows(int a, int b) => s.Follows.Any(f => f[0] == a && f[1] == b);

    object Login(Req r)
    {
        Player p;
        if (r.N("Username") != null || r.N("Password") != null)
        {
            p = s.Players.FirstOrDefault(x => string.Equals(x.Username, r.S("Username")?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (p == null || p.Password != r.S("Password"))
                return new { PlayerId = 0, Error = new Dictionary<string, string[]> { ["credentials"] = ["Username o password non validi"] } };
        }
        else
        {
            p = string.IsNullOrEmpty(r.S("FacebookToken")) ? null : s.Players.FirstOrDefault(x => x.FacebookId != null && x.FacebookId == r.S("FacebookId"));
            if (p == null) return new { PlayerId = 0, Error = new Dictionary<string, string[]> { ["facebook"] = ["Account Facebook non collegato"] } };
        }
        p.Logins++; p.LastLogin = F(DateTime.Now);
        return new { PlayerId = p.Id, Error = false };
    }

    object Register(Req r)
    {
        var err = new Dictionary<string, string[]>();
        string V(string k) => (r.S(k) ?? "").Trim();
        if (V("name") == "") err["name"] = ["Il nome è obbligatorio"];
        if (V("username") == "") err["username"] = ["Lo username è obbligatorio"];
        else if (s.Players.Any(p => p.Username.Equals(V("username"), StringComparison.OrdinalIgnoreCase))) err["username"] = ["Username già in uso"];
        if (!V("email").Contains('@')) err["email"] = ["Indirizzo email non valido"];
        else if (s.Players.Any(p => p.Email.Equals(V("email"), StringComparison.OrdinalIgnoreCase))) err["email"] = ["Indirizzo email già registrato"];
        if ((r.S("password") ?? "").Length < 6) err["password"] = ["La password deve contenere almeno 6 caratteri"];
        else if (r.S("password") != r.S("password_confirmation")) err["password_confirmation"] = ["Le password non coincidono"];
        if (err.Count > 0) return new { DataResponse = (object)null, Error = err };
        var p = new Player
        {
            Id = s.Players.Max(x => x.Id) + 1, Username = V("username"), Password = r.S("password"), Name = V("name"), Firstname = V("firstname"),
            Lastname = V("lastname"), Email = V("email"), Cellular = V("cellular"), Nickname = V("username"), Level = "", Balance = 10, Registered = F(DateTime.Now)
        };
        s.Players.Add(p);
        return OkB(new { PlayerId = p.Id });
    }

    object Purchase(Req r, Player me)
    {
        if (me == null) return ErrA(404, "Giocatore inesistente");
        var c = Coupon(r.I("CouponId"));
        if (c == null || Settled(c)) return ErrA(2, "Schedina non disponibile");
        var picks = new Dictionary<int, int>();
        foreach (var x in r.N("Results") as JsonArray ?? new JsonArray())
        {
            int d = Req.Int(x?["CouponDetailId"]), res = Req.Int(x?["ResultId"]);
            if (!c.Detail.Any(m => m.Id == d) || res / 10 != d || res % 10 is < 1 or > 3) return ErrA(4, "Esito non valido per questa schedina");
            picks[d] = res;
        }
        if (c.Detail.Any(m => !m.Void && !picks.ContainsKey(m.Id))) return ErrA(4, "Pronostico incompleto: scegli un esito per ogni partita");
        var amount = r.D("ImportoGiocato");
        if (amount <= 0) return ErrA(5, "Importo non valido");
        if (amount > me.Balance) return ErrA(3, "Crediti insufficienti");
        me.Balance = Math.Round(me.Balance - amount, 2);
        var p = new Purchase { Id = s.Purchases.Max(x => x.Id) + 1, PlayerId = me.Id, CouponId = c.Id, Amount = amount, Date = F(DateTime.Now), Picks = picks };
        s.Purchases.Add(p);
        return OkA(new { SellatixId = p.Id, Crediti = me.Balance }, 1);
    }

    object ListData(Req r, Player me)
    {
        if (me == null) return ErrD(404, "Giocatore inesistente");
        var slug = r.S("Slug")?.ToLowerInvariant(); var id = r.S("SellatixId");
        if (slug == "played-lists")
        {
            var x = Played(me.Id).FirstOrDefault(y => $"{y.Id}" == id);
            if (x == null) return ErrD(1, "Schedina non trovata");
            var c = Coupon(x.CouponId); var o = Outcome(x);
            return new
            {
                Error = false,
                DataResponse = new
                {
                    Giocata_Data = x.Date, Giocata_Descrizione_Pronostico = c.Name, Giocata_Image_Pronostico = Image("coupons", c.Id), Giocata_Crediti = x.Amount.ToString("0.##"),
                    Giocata_Risultati_Esatti = o.Ok, Giocata_Jolly_Ok = (bool?)null, Giocata_Punti_Assegnati = (o.Score ?? 0).ToString("0.##"), GiocabileForReal = false,
                    JollyMultiplier = $"{c.JollyMultiplier}", PlayerId = me.Id, error = new { ErrorNumber = 0, ErrorDescription = "" },
                    Dettagli = new
                    {
                        DettaglioGiocata = c.Detail.Select(m => new
                        {
                            Data_Evento = Time(c, m).ToString("yyyy-MM-dd HH:mm"), Nome_Evento = $"{m.Home}-{m.Away}", Classe = "1X2", Esito = m.Outcome ?? "", Esito2 = "",
                            Esito_Giocato = x.Picks.TryGetValue(m.Id, out var k) ? Pick(k) : "", Quota = x.Picks.TryGetValue(m.Id, out k) ? M2(Odd(m, k)) : "",
                            Annullato = m.Void, m.Jolly
                        })
                    },
                    Specials = new { ElementoSpecial = new { ElementoSpecial_Nome = o.Special, ElementoSpecial_Quantita = o.Special == "" ? 0 : 1 } }
                }
            };
        }
        if (slug != "betting-bankroll" && slug != "active-play") return ErrD(2, "Sezione sconosciuta");
        var bets = s.Bets.Where(b => b.PlayerId == me.Id).OrderByDescending(b => b.Id).ToList();
        if (string.IsNullOrEmpty(id))
        {
            var shown = bets.Where(b => Slip(b).Open == (slug == "active-play")).ToList();
            var total = bets.Sum(b => Slip(b).Balance);
            return new
            {
                Error = false,
                DataResponse = new
                {
                    list = new
                    {
                        balance = M2(total),
                        table = r.Page(shown).Select(b => new
                        {
                            Id = $"{b.Id}", DataOraChiusura = F(b.Rows.Max(x => Time(Line(x.M).C, Line(x.M).M)).AddHours(2)), b.Type,
                            Balance = Slip(b).Balance.ToString("+0.00;-0.00;0.00"), Slip(b).Win
                        })
                    },
                    totals = shown.Count
                }
            };
        }
        var bet = bets.FirstOrDefault(b => $"{b.Id}" == id);
        if (bet == null) return ErrD(1, "Schedina non trovata");
        var sl = Slip(bet);
        var rows = bet.Rows.Select((x, i) =>
        {
            var (c, m) = Line(x.M);
            return new
            {
                Country_Id = 1, Country_Name = "Italia", Group_Name = c.Name, Group_FullName = c.Name, Match_Id = 1000 + m.Id, Match_Time = F(Time(c, m)),
                Match_hteam = m.Home, Match_ateam = m.Away, Type_Id = 1, Type_Naming_Translate = "Esito finale 1X2", Type_Naming_TranslateShort = "1X2",
                Outcome = x.O, QuotaMediaAttuale = M2(m.Odds[Array.IndexOf(Res, x.O)]), Order = i + 1,
                Ok = Settled(c) && !m.Void ? m.Outcome == x.O : (bool?)null, NullEv = (bool?)m.Void
            };
        }).ToList();
        var me2 = new { id = me.Id, Cognome = me.Lastname, Nome = me.Firstname, email = me.Email };
        return new
        {
            Error = false,
            DataResponse = new
            {
                Player = me2, DataOra = F(rows.Min(x => DateTime.Parse(x.Match_Time)).AddDays(-1)), bet.Crediti, RisultatiEsatti = sl.Ok, Quota = M2(sl.Quota), QuotaBonus = "0",
                Punti = M2(sl.Win ? sl.Balance + bet.Crediti : 0), PuntiBonus = "0", sl.Win, error = new { ErrorNumber = 0, ErrorDescription = "" },
                DettaglioSchedinaFantabettingRow = rows
            }
        };
    }

    object Statistics(Player me)
    {
        if (me == null) return new { ResponseData = (object)null, Error = new { ErrorCode = 5, ErrorMessage = "Giocatore inesistente" } };
        var done = Played(me.Id).Select(x => (x, o: Outcome(x))).ToList();
        var settled = done.Where(d => d.o.Ok != null).ToList();
        int exact = settled.Sum(d => d.o.Ok.Value), total = settled.Sum(d => Coupon(d.x.CouponId).Detail.Count(m => !m.Void));
        // Potential position: the player's score plus the best points still open on unsettled coupons.
        var pending = done.Where(d => d.o.Ok == null).Sum(d => d.x.Picks.Sum(k => Odd(Line(k.Key).M, k.Value)) * d.x.Amount * 2);
        (Row R, int Pos, int Potential) Mine(Standing st)
        {
            var rk = st == null ? default : Ranking(st).FirstOrDefault(x => x.R.P == me.Id);
            if (rk.R == null) return (new Row(), 0, 0);
            return (rk.R, rk.Pos, 1 + st.Rows.Count(x => x.P != me.Id && x.Score > rk.R.Score + (st.Fantabetting ? 0 : pending)));
        }
        object Trophy(int n, string name) => new { num = n, icn = $"https://game.example/img/trophies/{name}.png" };
        object Points(Standing st)
        {
            var r = Mine(st).R;
            int T(string t) => r.Specials.GetValueOrDefault(t);
            return new { scudetto = Trophy(T("Scudetto"), "scudetto"), coppa = Trophy(T("Coppa"), "coppa"), medaglia = Trophy(T("Medaglia"), "medaglia"), stella = Trophy(T("Stella"), "stella"), punti = new { num = r.Score, icn = "https://game.example/img/trophies/punti.png" } };
        }
        object Forecast(Standing st) => new { ClassificaDati_PlayerId = me.Id, Classifica_Id = st.Id, Classifica_Nome = st.Name, dataCompetenza = F(DateTime.Today.AddHours(8)), PosizioneReale = Mine(st).Pos, PosizionePotenziale = Mine(st).Potential };
        object FbRow(Standing st)
        {
            var (row, pos, _) = Mine(st);
            if (pos == 0) return null;
            var (fb, bank) = (FbStats(me.Id, "Puntata"), FbStats(me.Id, "Bancata"));
            var z = PrizeFor(st, pos, row.Score) ?? st.Prizes.FirstOrDefault();
            return new
            {
                ElementoClassifica_Position = pos, ElementoClassifica_PositionByPunti = pos, ElementoClassifica_PlayerId = me.Id, ElementoClassifica_PlayerNickName = me.Nickname,
                ElementoClassifica_PlayerAvatar = me.Avatar, ElementoClassifica_PlayerVIP = false, ElementoClassifica_PlayerLevel = me.Level ?? "", ElementoClassifica_Punti = M2(row.Score),
                ElementoClassifica_Ranking_PosAssoluta = pos, ElementoClassifica_Ranking_PuntiTotali = M2(row.Score),
                ElementoClassifica_FB_Giocati = fb.Played, ElementoClassifica_FB_Vinti = fb.Won, ElementoClassifica_FB_Have = M2(fb.Have), ElementoClassifica_FB_Give = M2(fb.Give),
                ElementoClassifica_FBBanco_Giocati = bank.Played, ElementoClassifica_FBBanco_Vinti = bank.Won, ElementoClassifica_FBBanco_Have = M2(bank.Have), ElementoClassifica_FBBanco_Give = M2(bank.Give),
                ElementoClassifica_SumHave = M2(fb.Have + bank.Have), ElementoClassifica_SumGive = M2(fb.Give + bank.Give), ElementoClassifica_DataCompetenza = F(DateTime.Today.AddHours(8)),
                ElementoClassifica_Specials = new { },
                PremioPotenziale = z == null ? null : new { PremioId = z.Id, Nome = z.Name, Descrizione = z.Description, Thumb = Image("prizes", z.Id), Image = Image("prizes", z.Id), PositionFrom = z.From, PositionTo = z.To, minimoPunti = (int)z.MinScore },
                ElementoForecast = Forecast(st)
            };
        }
        var (sa, sm) = (Std(false, "annuale"), Std(false, "mensile"));
        var (fa, fm) = (FbRow(Std(true, "annuale")), FbRow(Std(true, "mensile")));
        return new
        {
            ResponseData = new
            {
                sellatix = new
                {
                    real_percent = total == 0 ? 0 : exact * 100 / total, played_performed = done.Count, exact_total_outcomes = exact, total_outcomes_played = total,
                    standings = new { annuale = sa?.Rows.Count ?? 0, mensile = sm?.Rows.Count ?? 0 }, positions = new { annuale = Mine(sa).Pos, mensile = Mine(sm).Pos },
                    userlevel = me.Level ?? "", pointlist = new { annuale = Points(sa), mensile = Points(sm) },
                    forecast = s.Standings.Where(x => !x.Fantabetting && Mine(x).Pos > 0).Select(Forecast)
                },
                // A player in no fantabetting standing gets an empty array, as in the client's sample reply.
                fantabetting = fa == null && fm == null ? Array.Empty<object>() : (object)new { annuale = fa, mensile = fm }
            },
            Error = false
        };
    }

    // ---- web pages (GET): title, player named by the query, lines; null = unknown page ----
    public (string, string, List<string>)? Web(string path, int playerId, int skip, int take)
    {
        var me = P(playerId);
        string Nick(int id) => P(id)?.Nickname ?? $"#{id}";
        IEnumerable<string> lines;
        string title;
        switch (path)
        {
            case "/content":
                title = "SELLATIX";
                lines = s.News.Select(n => $"{n.Date[..10]} {n.Title}").Concat(s.Coupons.Where(c => !Settled(c)).Select(c => $"Schedina aperta: {c.Name}"));
                break;
            case "/profile/risultati":
                title = "RISULTATI";
                lines = me == null ? [] : Played(me.Id).Select(x => (x, o: Outcome(x))).Select(d => $"{Coupon(d.x.CouponId).Name}: " +
                    (d.o.Ok == null ? "in attesa dei risultati" : $"{d.o.Ok} risultati esatti, {d.o.Score:0.##} punti {d.o.Special}".Trim()));
                break;
            case "/content/notifications":
                title = "NOTIFICHE";
                lines = me == null ? [] : s.Follows.Where(f => f[1] == me.Id).Select(f => $"{Nick(f[0])} ha iniziato a seguirti")
                    .Concat(Played(me.Id).Select(x => $"Giocata n. {x.Id} del {x.Date}: {Coupon(x.CouponId).Name}"));
                break;
            case "/profile/segui-amici":
                title = "SEGUI I TUOI AMICI";
                lines = me == null ? [] : s.Follows.Where(f => f[0] == me.Id).Select(f => $"Segui {Nick(f[1])}")
                    .Concat(s.Follows.Where(f => f[1] == me.Id).Select(f => $"Ti segue {Nick(f[0])}"));
                break;
            case "/coupons/getgoldengoal":
                title = "GOLDEN GOAL";
                lines = s.Coupons.Where(c => c.Jackpot && !Settled(c)).SelectMany(c => c.Detail.Select(m => $"{c.Name}: {m.Home}-{m.Away} {F(Time(c, m))}"));
                break;
            case "/member/addfriends":
                title = "INVITA AMICI";
                lines = me == null ? [] : [$"{s.Credits["inviting"]?["description"]}: {s.Credits["inviting"]?["credit"]} crediti per ogni amico iscritto", $"Codice invito: {me.Username.ToUpperInvariant()}"];
                break;
            case "/betting":
            case "/betting/exchange":
                var type = path == "/betting" ? "Puntata" : "Bancata";
                title = path == "/betting" ? "FANTABETTING - SCOMMESSE" : "FANTABETTING - BANCATE";
                lines = me == null ? [] : s.Bets.Where(b => b.PlayerId == me.Id && b.Type == type).Select(b => (b, x: Slip(b))).Select(d =>
                    $"{type} n. {d.b.Id}: {d.b.Crediti} crediti a quota {M2(d.x.Quota)}, " + (d.x.Open ? "in corso" : (d.x.Win ? "vinta " : "persa ") + d.x.Balance.ToString("+0.00;-0.00")));
                break;
            default: return null;
        }
        return (title, me?.Nickname ?? "ospite", lines.Skip(Math.Max(0, skip)).Take(take > 0 ? take : 15).ToList());
    }
}
