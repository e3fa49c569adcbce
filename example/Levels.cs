using System.Collections.Generic;
using UnityEngine;
using Market;
using AlbeTix.IxviRo.CrossPromotion;

/// <summary>
/// The game's levels in build order, each built as its scene file holds it; the game levels live in Pitch.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Kept in build order, so an entry's index is its place in the build; each action adds that
	/// scene's objects.
	/// </summary>
	public static readonly List<KeyValuePair<string, System.Action>> All = new List<KeyValuePair<string, System.Action>> {
		Level("Main", MainScene),
		Level("PreLoading", PreLoadingScene),
		Level("Menu Main", MenuMainScene),
		Level("Menu Modes", MenuModesScene),
		Level("Menu Teams", MenuTeamsScene),
		Level("Menu Store", MenuStoreScene),
		Level("Menu Loading", MenuLoadingScene),
		Level("Tutorial", Pitch.Tutorial),
		Level("Targets", Pitch.Targets),
		Level("Time Attack", Pitch.TimeAttack),
		Level("Wall", Pitch.Wall),
		Level("Shootout", Pitch.Shootout),
	};

	const TeamIds DefaultTeam = TeamIds.Argentina;
	/// <summary>
	/// A team's id comes from its position: index i becomes (TeamIds)(i + 1), so Argentina is 1 and
	/// USA is 13. MainScene, Picker and MenuStoreScene all use this mapping, so inserting or
	/// reordering a name shifts the id of every later team everywhere at once.
	/// </summary>
	static readonly string[] TeamNames = { "Argentina", "Brazil", "Chile", "England", "France", "Germany", "Holland", "Italy", "Korea", "Mexico", "Russia", "Spain", "USA" };
	/// <summary>
	/// Same order as the powerup scroll's item names in MenuStoreScene (Power, Curve, Points), so
	/// item i and id i name the same powerup.
	/// </summary>
	static readonly PowerupIds[] Powerups = { PowerupIds.Power, PowerupIds.Curve, PowerupIds.Points };

	static KeyValuePair<string, System.Action> Level(string name, System.Action build)
	{
		return new KeyValuePair<string, System.Action>(name, build);
	}

	static void MainScene()
	{
		Build.Object("Main").AddComponent<Main>();
		Store store = Build.Object("Store").AddComponent<Store>();
		Build.Set(store, "m_applicationKey", "");
		Build.Set(store, "m_applicationKeyIOS", "");
		Build.Set(store, "m_filePath", "store.xml");
		Build.Set(store, "m_key", "store-1");
		Build.Set(store, "m_currencies", new Currency[] { new Currency("coin", 0, "Coins") });
		TeamTicket[] teams = new TeamTicket[TeamNames.Length];
		for(int i = 0; i < teams.Length; i++) {
			// Product and ticket id are both "team_" plus the lower-cased name. ToLowerInvariant
			// keeps this free of the device culture, so Italy gives "team_italy" even under a
			// Turkish culture.
			string id = "team_" + TeamNames[i].ToLowerInvariant();
			teams[i] = new TeamTicket(id, id, 50, TeamNames[i], "Play as " + TeamNames[i], (TeamIds)(i + 1));
		}
		Build.Set(store, "m_teamList", teams);
		Build.Set(store, "m_powerups", new PowerupTicket[] {
			new PowerupTicket("powerup_power", "powerup_power", "Power", "Stronger kicks", 0, PowerupIds.Power, new float[] { 1.25f }, 10),
			new PowerupTicket("powerup_curve", "powerup_curve", "Curve", "More curve", 0, PowerupIds.Curve, new float[] { 1.5f }, 10),
			new PowerupTicket("powerup_points", "powerup_points", "Points", "Double points", 0, PowerupIds.Points, new float[] { 2f }, 10),
		});
		Build.Set(store, "m_removeAds", new Ticket("remove_ads", "remove_ads", "Remove Ads", "No more ads", 0));
		Build.Set(store, "m_unlockall", new TicketPack("unlock_all", "unlock_all", "Unlock All", "Every team and power-up", 0, new Ticket[0]));
		Build.Set(store, "m_defaultTeam", DefaultTeam);
		Build.Object("Cross Promotion").AddComponent<CrossPromotionManager>();
	}

	static void PreLoadingScene()
	{
		Build.Object("PreLoading").AddComponent<PreLoading>();
	}

	static void MenuLoadingScene()
	{
		Build.Object("Menu Loading").AddComponent<MenuLoading>();
	}

	static void MenuMainScene()
	{
		MenuMain menu = Build.Object("Menu Main").AddComponent<MenuMain>();
		Transform root = menu.transform;
		menu.m_play = Build.Button("Play", root);
		menu.m_scores = Build.Button("Scores", root);
		menu.m_rate = Build.Button("Rate", root);
		menu.m_more = Build.Button("More", root);
		menu.m_share = Build.Button("Share", root);
		menu.m_sound = Build.Toggle("Sound", root, "Sound On", "Sound Off");
		menu.m_coins = Mesh("Coins", root, "0");
		menu.m_loading = Mesh("Loading", root, "Loading...");

		AudioSource music = Build.Object("Music").AddComponent<AudioSource>();
		music.clip = Build.Sound("music", 120);
		music.loop = true;
		music.gameObject.AddComponent<MusicBackground>();

		CrossPromotionController promotion = Build.Object("Cross Promotion Bubble").AddComponent<CrossPromotionController>();
		promotion.m_button = Build.Button("Bubble", promotion.transform);
		// The image goes on the button's own object, and that object then starts inactive, so
		// button and image stay hidden until it is activated.
		promotion.m_image = promotion.m_button.gameObject.AddComponent<GUITexture>();
		promotion.m_button.gameObject.SetActive(false);
	}

	static void MenuModesScene()
	{
		MenuModes menu = Build.Object("Menu Modes").AddComponent<MenuModes>();
		Transform root = menu.transform;
		menu.m_wall = Build.Button("Wall", root);
		menu.m_target = Build.Button("Targets", root);
		menu.m_timeAttack = Build.Button("Time Attack", root);
		menu.m_back = Build.Button("Back", root);
		menu.m_tutorial = Build.Button("Tutorial", root);
		menu.m_shootout = Build.Button("Shootout", root);

		UIRate rate = Build.Object("UI Rate").AddComponent<UIRate>();
		Build.Text("Rate Text", rate.transform, "Enjoying the game? Rate it!");
		Build.Set(rate, "menuModes", menu);
		Build.Set(rate, "m_yes", Build.Button("Rate Yes", rate.transform));
		Build.Set(rate, "m_no", Build.Button("Rate No", rate.transform));
		Build.Set(menu, "m_rateUIPRFB", Build.Prefab(rate.gameObject));
	}

	static void MenuTeamsScene()
	{
		MenuTeams menu = Build.Object("Menu Teams").AddComponent<MenuTeams>();
		Transform root = menu.transform;
		menu.m_back = Build.Button("Back", root);
		menu.m_play = Build.Button("Play", root);
		menu.m_store = Build.Button("Store", root);
		menu.m_power = PowerupToggle("Power", root);
		menu.m_curve = PowerupToggle("Curve", root);
		menu.m_points = PowerupToggle("Points", root);
		// The two touch areas split the width at 0.5 (x 0 to 0.5 and 0.5 to 1, both y 0.3 to 0.8).
		// Rect.Contains excludes the right edge, so a point falls in at most one picker.
		menu.m_team = Picker("Team", new Vector3(0.3f, 0.55f, 0), new Rect(0, 0.3f, 0.5f, 0.5f));
		menu.m_oponent = Picker("Opponent", new Vector3(0.7f, 0.55f, 0), new Rect(0.5f, 0.3f, 0.5f, 0.5f));

		PromptTeamsInvalid prompt = Build.Object("Prompt Teams Invalid").AddComponent<PromptTeamsInvalid>();
		Build.Text("Teams Invalid", prompt.transform, "Choose two teams you own");
		menu.m_teamsInvalid = Build.Prefab(prompt.gameObject).GetComponent<PromptTeamsInvalid>();
	}

	// States: 0 equipped, 1 bought, 2 locked.
	static ToggleButton PowerupToggle(string name, Transform parent)
	{
		return Build.Toggle(name, parent, name + " Equipped", name + " Bought", name + " Locked");
	}

	// A team picker: one texture with a "lock" child per team, side by side under the sliding container.
	static TeamDisplay Picker(string name, Vector3 position, Rect touchArea)
	{
		TeamDisplay display = Build.Object(name + " Display", null, position).AddComponent<TeamDisplay>();
		GUITeam[] teams = new GUITeam[TeamNames.Length];
		for(int i = 0; i < teams.Length; i++) {
			// Team i sits i units right of the display. GUITexture positions are viewport
			// fractions, so only the first team starts on screen (Argentina at x 0.3, Brazil at
			// 1.3).
			GUITexture texture = Build.Object(TeamNames[i], display.transform, position + new Vector3(i, 0, 0)).AddComponent<GUITexture>();
			Build.Object("lock", texture.transform).AddComponent<GUITexture>();
			teams[i] = new GUITeam((TeamIds)(i + 1), texture, TeamNames[i]);
		}
		display.m_teams = teams;
		display.m_defaultTeam = DefaultTeam;
		// Name and next button get no parent, so they stay put while the display slides.
		display.m_name = Build.Text(name + " Name", null);
		display.m_next = Build.Button(name + " Next", null);
		display.m_touchArea = touchArea;
		display.m_minimunDrag = 0.1f;
		return display;
	}

	static void MenuStoreScene()
	{
		MenuStore menu = Build.Object("Menu Store").AddComponent<MenuStore>();
		Transform root = menu.transform;
		menu.m_back = Build.Button("Back", root);
		menu.m_coins = Build.Text("Coins", root);

		// This touch area spans y 0.5 to 0.9 and the powerup one y 0.1 to 0.45, so no point falls
		// in both.
		TeamScroll teams = Scroll<TeamScroll>("Team", TeamNames, new Vector3(0.5f, 0.65f, 0), new Rect(0, 0.5f, 1, 0.4f));
		TeamIds[] teamIds = new TeamIds[TeamNames.Length];
		for(int i = 0; i < teamIds.Length; i++) {
			teamIds[i] = (TeamIds)(i + 1);
		}
		Build.Set(teams, "m_teams", teamIds);
		menu.m_teams = teams;
		// In BuyToggle's out order, m_teamBuyEnabled gets the real-money button and
		// m_teamBuyVirtual the coin one.
		menu.m_teamBuy = BuyToggle("Team", teams, out menu.m_teamBuyEnabled, out menu.m_teamBuyVirtual);

		PowerupScroll powerups = Scroll<PowerupScroll>("Powerup", new string[] { "Power", "Curve", "Points" }, new Vector3(0.5f, 0.3f, 0), new Rect(0, 0.1f, 1, 0.35f));
		Build.Set(powerups, "m_powerups", Powerups);
		menu.m_powerups = powerups;
		menu.m_powerupBuy = BuyToggle("Powerup", powerups, out menu.m_powerupBuyEnabled, out menu.m_powerupBuyVirtual);

		menu.m_unlockAll = Build.Toggle("Unlock All", root, "Unlock All", "Unlock All Bought");
		// The lookup uses the state name given to Build.Toggle on the line above, so the two
		// strings must stay equal.
		menu.m_unlockAllEnabled = menu.m_unlockAll.transform.FindChild("Unlock All").GetComponent<Button>();
		menu.m_removeAds = Build.Toggle("Remove Ads", root, "Remove Ads", "Remove Ads Bought");
		menu.m_removeAdsEnabled = menu.m_removeAds.transform.FindChild("Remove Ads").GetComponent<Button>();
		menu.m_praIndicator = Build.Object("Ads Indicator", root);
		menu.m_praIndicator.AddComponent<GUITexture>();

		PromptBuy bought = Build.Object("Prompt Buy").AddComponent<PromptBuy>();
		Build.Set(bought, "m_product", Build.Text("Purchased", bought.transform));
		menu.m_promptBuy = Build.Prefab(bought.gameObject).GetComponent<PromptBuy>();
		PromptBuy failed = Build.Object("Prompt Buy Fail").AddComponent<PromptBuy>();
		Build.Set(failed, "m_product", Build.Text("Purchase", failed.transform, "failed"));
		menu.m_promptBuyFail = Build.Prefab(failed.gameObject).GetComponent<PromptBuy>();
		PromptTeam team = Build.Object("Prompt Team").AddComponent<PromptTeam>();
		Build.Text("Team Prompt", team.transform, "Buy this team in the store");
		menu.m_promptTeam = Build.Prefab(team.gameObject).GetComponent<PromptTeam>();
	}

	// A carousel with one texture per item, side by side, its next button, name and price texts.
	static T Scroll<T>(string name, string[] items, Vector3 position, Rect touchArea) where T : ScrollContainer
	{
		T scroll = Build.Object(name + " Scroll", null, position).AddComponent<T>();
		scroll.m_objects = new Transform[items.Length];
		for(int i = 0; i < items.Length; i++) {
			scroll.m_objects[i] = Build.Object(items[i], scroll.transform, position + new Vector3(i, 0, 0)).transform;
			scroll.m_objects[i].gameObject.AddComponent<GUITexture>();
		}
		// items must not be empty, since an empty array throws on index 0 here.
		scroll.m_default = scroll.m_objects[0];
		scroll.m_next = Build.Button(name + " Next", null);
		scroll.m_touchArea = touchArea;
		scroll.m_minimunDrag = 0.1f;
		Build.Set(scroll, "m_name", Build.Text(name + " Name", null));
		Build.Set(scroll, "m_price", Build.Text(name + " Price", null));
		return scroll;
	}

	// State 0 holds the real-money and the coin buy buttons; state 1 shows the item bought.
	static ToggleButton BuyToggle(string name, ScrollContainer scroll, out Button iap, out Button coins)
	{
		ToggleButton toggle = Build.Toggle(name + " Buy", null, name + " Offer", name + " Bought");
		// The buy buttons become children of the offer state, not of the toggle itself.
		Transform offer = toggle.transform.FindChild(name + " Offer");
		iap = Build.Button(name + " Buy IAP", offer);
		coins = Build.Button(name + " Buy Coins", offer);
		Build.Set(scroll, "m_buy", toggle);
		return toggle;
	}

	static TextMesh Mesh(string name, Transform parent, string text)
	{
		TextMesh mesh = Build.Object(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}
}
