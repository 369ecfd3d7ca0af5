// Drives the game the way the example does: its scenes, its typed commands and the frames they run.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	// Seed 11 deals lotus (flower), rice (food), jade (treasure), fish and gold to these kamis:
	// 1 wild fierce smile, 2 long calm smile, 3 topknot sleepy fangs,
	// 4 long sleepy fangs, 5 long calm frown, 6 wild sleepy fangs.
	public GameTests()
	{
		Random.InitState(11);
		Host.Boot();
	}

	static int[] Moods() => Object.FindObjectsOfType<KamiScript>().Select(k => k.getMood()).ToArray();

	// Round 1 blesses lotus, sacrifices rice and uses jade; round 2 blesses katana (weapon),
	// sacrifices tea (drink) and uses sakura.
	static string PlayToGameOver()
	{
		foreach (string drag in new[] { "start", "drag lotus bless", "drag rice sacrifice", "drag jade use",
			"drag katana bless", "drag tea sacrifice" })
			Host.Command(drag);
		return Host.Command("drag sakura use");
	}

	[Fact]
	public void TablesAndLookUps()
	{
		Host.Command("start");
		Assert.Equal(new[] { "hair_topknot", "hair_long", "hair_wild" }, GameData.getHairs());
		Assert.Equal(new[] { "eyes_calm", "eyes_fierce", "eyes_sleepy" }, GameData.getEyes());
		Assert.Equal(new[] { "mouth_smile", "mouth_frown", "mouth_fangs" }, GameData.getMouths());
		Assert.Equal(new[] { "rice", "fish", "sake", "tea", "lotus", "sakura", "katana", "bow", "gold", "jade" }, GameData.getItems());
		// Food: 20 + 30 + 0 = 50, / 3 = 16.7, rounds to 17.
		Assert.Equal(17, GameData.HowMuchGodLikesItem("hair_topknot", "eyes_calm", "mouth_fangs", "rice"));
		// hair_wild's boost is Weapon.
		Assert.Equal(2, GameData.GetMoodBoost("hair_wild", "eyes_fierce", "mouth_frown", "bow"));
	}

	[Fact]
	public void LookUpRules()
	{
		Host.Command("start");
		// Flower: 40 - 40 - 50 = -50, / 3 = -16.7, rounds away from zero; names and items in any case.
		Assert.Equal(-17, GameData.HowMuchGodLikesItem("HAIR_TOPKNOT", "Eyes_Fierce", "mouth_fangs", "LOTUS"));
		Assert.Throws<KeyNotFoundException>(() => GameData.HowMuchGodLikesItem("hair_long", "eyes_calm", "mouth_smile", "stone"));
		// Eyes and mouth boost too, matches don't stack, an empty cell matches nothing.
		Assert.Equal(2, GameData.GetMoodBoost("hair_long", "eyes_calm", "mouth_frown", "lotus"));
		Assert.Equal(2, GameData.GetMoodBoost("hair_long", "eyes_fierce", "mouth_smile", "gold"));
		Assert.Equal(2, GameData.GetMoodBoost("hair_wild", "eyes_fierce", "mouth_fangs", "katana"));
		Assert.Equal(1, GameData.GetMoodBoost("hair_topknot", "eyes_fierce", "mouth_frown", "gold"));
		// The boost table is looked up by the names as stored.
		Assert.Throws<KeyNotFoundException>(() => GameData.GetMoodBoost("HAIR_WILD", "eyes_fierce", "mouth_fangs", "katana"));
	}

	[Fact]
	public void StartShowsKamisAndItems()
	{
		Assert.StartsWith("[TitleScreen]\nStart button", Host.Screen());
		string screen = Host.Command("start");
		Assert.StartsWith("[AltarRoom]\nRound 1\n", screen);
		MatchCollection kamis = Regex.Matches(screen, @"^Kami (\w+) (\w+) (\w+): happy 0, angry 0$", RegexOptions.Multiline);
		Assert.Equal(6, kamis.Count);
		Assert.All(kamis, k => Assert.True(GameData.getHairs().Contains(k.Groups[1].Value)
			&& GameData.getEyes().Contains(k.Groups[2].Value) && GameData.getMouths().Contains(k.Groups[3].Value)));
		// No item has art, so each shows its name on green.
		string[] items = Regex.Matches(screen, @"^Item (\w+): ""\1"" on RGBA\(0.000, 1.000, 0.000, 1.000\)", RegexOptions.Multiline)
			.Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(5, items.Distinct().Count());
		Assert.Subset(GameData.getItems().ToHashSet(), items.ToHashSet());
	}

	[Fact]
	public void DragLandsItemOnAltar()
	{
		Host.Command("start");
		string screen = Host.Command("drag lotus bless");
		Assert.Contains("Item lotus: \"lotus\" on RGBA(0.000, 1.000, 0.000, 1.000) at (150.0, 400.0, 0.0)", screen);
		Assert.Contains("Altar Bless at (150.0, 400.0, 0.0): lotus", screen);
	}

	[Fact]
	public void DragRules()
	{
		Host.Command("start");
		Host.Command("drag rice bless");
		// Onto a full altar: the item there goes to where the drag began; it doesn't drag along.
		string screen = Host.Command("drag lotus bless");
		Assert.Contains("Altar Bless at (150.0, 400.0, 0.0): lotus", screen);
		Assert.Contains("Item rice: \"rice\" on RGBA(0.000, 1.000, 0.000, 1.000) at (100.0, 100.0, 0.0)", screen);
		// From one altar onto another's item: the first altar takes that item.
		Host.Command("drag rice sacrifice");
		screen = Host.Command("drag lotus sacrifice");
		Assert.Contains("Altar Bless at (150.0, 400.0, 0.0): rice", screen);
		Assert.Contains("Altar Sacrifice at (300.0, 400.0, 0.0): lotus", screen);
		// Dragged off, an item frees its altar.
		screen = Host.Command("drag rice use");
		Assert.Contains("Altar Bless at (150.0, 400.0, 0.0): empty", screen);
		Assert.Contains("Altar Use at (450.0, 400.0, 0.0): rice", screen);
		// Dropped away from the altars, an item goes back.
		screen = Host.Command("drag jade 300,250");
		Assert.Contains("Item jade: \"jade\" on RGBA(0.000, 1.000, 0.000, 1.000) at (300.0, 100.0, 0.0)", screen);
		Assert.Contains("Round 1", screen);
	}

	[Fact]
	public void RoundMovesMoodsAndDealsAnew()
	{
		Host.Command("start");
		Host.Command("drag lotus bless");
		Host.Command("drag rice sacrifice");
		string screen = Host.Command("drag jade use");
		// Flower minus food: kami 1 (-30 - 40 + 30) / 3 = -13 less (-10 - 20 + 20) / 3 = -3, so -10;
		// 2: 23 - 20; 3: 3 - 20; 4: -13 - 17; 5: 17 - 10; 6: -20 - 10.
		Assert.Equal(new[] { -10, 3, -17, -30, 7, -30 }, Moods());
		Assert.Contains("Kami hair_wild eyes_fierce mouth_smile: happy 0, angry 15\n", screen);
		Assert.Contains("Kami hair_long eyes_calm mouth_smile: happy 4.5, angry 0\n", screen);
		Assert.Contains("Round 2\n", screen);
		Assert.Contains("Sounds: use1\n", screen);
		Assert.Equal(5, Regex.Matches(screen, @"^Item \w+: .* at \(\d00.0, 100.0, 0.0\)$", RegexOptions.Multiline).Count);
		Assert.Equal(3, Regex.Matches(screen, @"^Altar .*: empty$", RegexOptions.Multiline).Count);
	}

	[Fact]
	public void GameOverShowsPoints()
	{
		string screen = PlayToGameOver();
		// Jade (treasure) doubled round 2 for kamis 1 and 2, whose mouth_smile boosts it; weapon
		// minus drink: 1: (17 - 27) x 2; 2: (-33 - 23) x 2 to -100; 3: -13 + 3; 4: -7 - 17; 5: -10 - 0; 6: 17 - 7.
		Assert.Equal(new[] { -30, -100, -27, -54, -3, -20 }, Moods());
		// 600 - 234 + 50 x 1.
		Assert.Contains("Game over, points 416 (again)\n", screen);
		Assert.Contains("Sounds: gameover\n", screen);
		Assert.Contains("Round 2\n", screen);
	}

	[Fact]
	public void AgainReturnsToTitle()
	{
		PlayToGameOver();
		Assert.StartsWith("[TitleScreen]\nStart button", Host.Command("again"));
	}

	[Fact]
	public void CommandsThatCannotRunAreTold()
	{
		Assert.StartsWith("The game over screen is not showing.\n", Host.Command("again"));
		string screen = Host.Command("start");
		Assert.Equal("No start button is on the screen.\n" + screen, Host.Command("start"));
		Assert.Equal("No item stone is in play.\n" + screen, Host.Command("drag stone bless"));
		Assert.Equal("Unknown target moon: bless, sacrifice, use or X,Y.\n" + screen, Host.Command("drag lotus moon"));
	}
}
