/*
 * Maps each ValidColor key to a Unity Color built from a hex string. It also picks the tint for
 * upgrade-style states. It is a plain class, not a component. ButtonController and CountdownTimer
 * each construct their own instance and call Setup, which parses every string and fills the
 * dictionary. Until Setup runs, colors is null, so any lookup or count throws a
 * NullReferenceException.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ColorManager {
	
	/// <summary>
	/// Filled only by Setup. A second Setup call replaces the whole dictionary.
	/// </summary>
	private Dictionary<ValidColor, Color> colors;

	public Color GetColor(ValidColor color){
		// Keys that Setup never added fall back to black rather than throwing, so a missing entry
		// shows up as a black element instead of an error.
		if (colors.ContainsKey (color)) {
			return colors[color];
		}
		return Color.black;
	}

	/// <summary>
	/// Counts dictionary entries, not distinct colors. default3 and default4 are two entries even
	/// though they share a hex string.
	/// </summary>
	public int GetCountColors(){
		return colors.Count;
	}

	/// <summary>
	/// Picks a tint from two flags. Active and unlocked gives the upgradeAvailable color. Active
	/// and not unlocked gives the activeUnlocked color. Both get alpha 1 through stengthOn. When
	/// inactive, both branches return white at alpha 0.5, so unlocked only matters for active
	/// items.
	/// </summary>
	public Color GetActiveColor(bool active, bool unlocked) {
		float stengthOn = 1;
		float stengthOff = 0.5f;

		if (unlocked) {
			if (active) {
				Color c = GetColor (ValidColor.upgradeAvailable);
				// A new Color is built so that only alpha is forced to stengthOn and the stored
				// RGB is kept. The dictionary entry itself is not changed, since Color is a
				// struct.
				return new Color (c.r, c.g, c.b, stengthOn);
			} else {
				// Color.white's channels are copied so only alpha changes to the half-strength
				// value.
				return new Color (Color.white.r, Color.white.g, Color.white.b, stengthOff);
			}
		} else {
			if (active) {
				Color c = GetColor (ValidColor.activeUnlocked);
				return new Color (c.r, c.g, c.b, stengthOn);
			} else {
				return new Color (Color.white.r, Color.white.g, Color.white.b, stengthOff);
			}
		}
	}

	/// <summary>
	/// Parses an HTML-style hex string with Unity's ColorUtility. The bool that TryParseHtmlString
	/// returns is not used here, so whatever it wrote to color is returned.
	/// </summary>
	Color GetColor(string hex) {
		Color color;
		ColorUtility.TryParseHtmlString(hex, out color);
		return color;
	}

	/// <summary>
	/// Parsing happens once per instance here, not per lookup. Later GetColor(ValidColor) calls are
	/// plain dictionary reads.
	/// </summary>
	public void Setup(){
		Color fuscia = GetColor("#fe0380");
		Color teal = GetColor("#35e1f2");
		Color yellow = GetColor("#f6df0e");
		Color purple = GetColor("#8c13fb");
		Color green = GetColor("#68f421");
		Color upgradeAvailable = GetColor("#6EBAF6");
		Color active = GetColor("#9ECDFF");
		Color inactive = GetColor("#ff996c");
		Color normal = GetColor("#D1D1D1");
		Color activeUnlocked = GetColor("#6EF674");
		Color red = GetColor("#FFC456");
		Color orange = GetColor("#FFA700");
		Color  gems = GetColor("#7A00CF");
		Color  gems_light = GetColor("#960FF3");
		// The twelve sunset entries are parsed in order here and keyed one-to-one to sunset1
		// through sunset12 in the dictionary below.
		Color  sunset1 = GetColor("#0292D4");
		Color  sunset2 = GetColor("#01A0D4");
		Color  sunset3 = GetColor("#0183D4");
		Color  sunset4 = GetColor("#407EBE");
		Color  sunset5 = GetColor("#7F79A9");
		Color  sunset6 = GetColor("#B56196");
		Color  sunset7 = GetColor("#D9528A");
		Color  sunset8 = GetColor("#E3697E");
		Color  sunset9 = GetColor("#EC8171");
		Color  sunset10 = GetColor("#F9A060");
		Color  sunset11 = GetColor("#FB7341");
		Color  sunset12 = GetColor("#FC6135");
		Color black = GetColor("#000000");
		Color neon_teal = GetColor("#4deeea");
		Color neon_green = GetColor("#74ee15");
		Color neon_yellow = GetColor("#ffe700");
		Color neon_purple = GetColor("#f000ff");
		Color neon_blue = GetColor("#001eff");
		Color white = GetColor("#ffffff");
		Color apple = GetColor("#ffefd8");
		Color blackberry = GetColor("#30373f");
		Color blueberry = GetColor("#665185");
		Color grape = GetColor("#a4555a");
		Color grapefruit = GetColor("#ff4f00");
		Color kiwi = GetColor("#d7f27e");
		Color melon = GetColor("#fccd8e");
		Color orange_fruit = GetColor("#ffb400");
		Color pomegranate = GetColor("#d5555a");
		Color cat = GetColor("#cc7808");
		Color cow = GetColor("#55412f");
		Color dog = GetColor("#aa8764");
		Color goat = GetColor("#fffef5");
		Color hamster = GetColor("#e5d8ae");
		Color mouse = GetColor("#898989");
		Color panda = GetColor("#d7d7d7");
		Color pig = GetColor("#edc29b");
		Color penguin = GetColor("#575757");
		Color rabbit = GetColor("#d3ccab");
		// The planet1 to planet10 colors follow the same numbered pattern as the sunset ones, each
		// bound to its own ValidColor member.
		Color planet1 = GetColor("#803dd6");
		Color planet2 = GetColor("#31a7c7");
		Color planet3 = GetColor("#d8c040");
		Color planet4 = GetColor("#cc3640");
		Color planet5 = GetColor("#25a89d");
		Color planet6 = GetColor("#2bb62a");
		Color planet7 = GetColor("#9db728");
		Color planet8 = GetColor("#ae6326");
		Color planet9 = GetColor("#75e1ff");
		Color planet10 = GetColor("#1f2b93");
		Color emoji = GetColor("#ffc23a");
		Color button_gradient = GetColor("#CDCDCD");
		Color gray_green = GetColor("#D3F3EE");
		Color light_yellow = GetColor("#FDE74C");
		Color seafoam = GetColor("#a0d6b4");
		Color neon_red = GetColor("#FF0000");
		Color neon_gold = GetColor("#F2EA02");
		Color neon_fuscia = GetColor("#FF0099");
		Color neon_orange = GetColor("#FF6600");
		Color neon_dark_purple = GetColor("#6E0DD0");

		// Colors from here to the end of the list are added after the neon group. Their order here
		// does not affect lookups, since the dictionary is keyed by enum value.
		Color obstacles_light = GetColor("#E5E5E5");
		Color obstacles_dark = GetColor("#002333");
		Color default1 = GetColor("#FFF9D8");
		Color default2 = GetColor("#D9D4BB");
		Color default3 = GetColor("#B5B099");
		// default4 reuses default3's hex string, so both keys resolve to equal Colors. default7
		// and default8 likewise share one string.
		Color default4 = GetColor("#B5B099");
		Color default5 = GetColor("#767364");
		Color default6 = GetColor("#5C5A4E");
		Color default7 = GetColor("#49473D");
		Color default8 = GetColor("#49473D");
		Color clownFish = GetColor("#EC621E");
		Color crab = GetColor("#EB8048");
		Color fish2 = GetColor("#C69854");
		Color otter = GetColor("#825E2E");
		Color seal = GetColor("#747474");
		Color seashell1 = GetColor("#F3BB9D");
		Color seashell2 = GetColor("#F3CD4D");
		Color star = GetColor("#CA6549");
		Color turtle = GetColor("#88934C");
		Color urchin = GetColor("#5B0D3B");
		Color zen_pink = GetColor("#FFD1F3");
		Color zen_blue = GetColor("#D1DCFF");
		Color zen_green = GetColor("#DCFFD1");
		Color zen_dark_pink = GetColor("#FF85A2");
		Color zen_wine = GetColor("#C9798C");
		Color zen_dark_green = GetColor("#639865");
		Color zen_yellow = GetColor("#FFF7A0");
		Color zen_dark_blue = GetColor("#A0A8FF");
		Color zen_light_green = GetColor("#D8FFA0");
		Color zen_turquoise = GetColor("#B1FFEC");
		Color zen_orange = GetColor("#FFA300");

		// The collection initializer calls Add for each pair. A ValidColor key listed twice would
		// throw an ArgumentException and leave colors unset. A ValidColor member left out falls
		// back to black in GetColor.
		colors = new Dictionary <ValidColor, Color>{
			{ValidColor.fuscia, fuscia},
			{ValidColor.teal, teal},
			{ValidColor.yellow, yellow},
			{ValidColor.purple, purple},
			{ValidColor.green, green},
			{ValidColor.upgradeAvailable, upgradeAvailable},
			{ValidColor.active, active},
			{ValidColor.inactive, inactive},
			{ValidColor.normal, normal},
			{ValidColor.activeUnlocked, activeUnlocked},
			{ValidColor.red, red},
			{ValidColor.orange, orange},
			{ValidColor.gems, gems},
			{ValidColor.gems_light, gems_light},
			
			{ValidColor.sunset1, sunset1},
			{ValidColor.sunset2, sunset2},
			{ValidColor.sunset3, sunset3},
			{ValidColor.sunset4, sunset4},
			{ValidColor.sunset5, sunset5},
			{ValidColor.sunset6, sunset6},
			{ValidColor.sunset7, sunset7},
			{ValidColor.sunset8, sunset8},
			{ValidColor.sunset9, sunset9},
			{ValidColor.sunset10, sunset10},
			{ValidColor.sunset11, sunset11},
			{ValidColor.sunset12, sunset12},

			{ValidColor.black, black},
			{ValidColor.neon_teal, neon_teal},
			{ValidColor.neon_green, neon_green},
			{ValidColor.neon_yellow, neon_yellow},
			{ValidColor.neon_purple, neon_purple},
			{ValidColor.neon_blue, neon_blue},

			{ValidColor.white, white},

			{ValidColor.apple, apple},
			{ValidColor.blackberry, blackberry},
			{ValidColor.blueberry, blueberry},
			{ValidColor.grape, grape},
			{ValidColor.grapefruit, grapefruit},
			{ValidColor.kiwi, kiwi},
			{ValidColor.melon, melon},
			{ValidColor.orange_fruit, orange_fruit},
			{ValidColor.pomegranate, pomegranate},
			{ValidColor.cat, cat},
			{ValidColor.cow, cow},
			{ValidColor.dog, dog},
			{ValidColor.goat, goat},
			{ValidColor.hamster, hamster},
			{ValidColor.mouse, mouse},
			{ValidColor.panda, panda},
			{ValidColor.pig, pig},
			{ValidColor.penguin, penguin},
			{ValidColor.rabbit, rabbit},
			{ValidColor.planet1, planet1},
			{ValidColor.planet2, planet2},
			{ValidColor.planet3, planet3},
			{ValidColor.planet4, planet4},
			{ValidColor.planet5, planet5},
			{ValidColor.planet6, planet6},
			{ValidColor.planet7, planet7},
			{ValidColor.planet8, planet8},
			{ValidColor.planet9, planet9},
			{ValidColor.planet10, planet10},
			{ValidColor.emoji, emoji},
			{ValidColor.button_gradient, button_gradient},
			{ValidColor.gray_green, gray_green},
			{ValidColor.light_yellow, light_yellow},
			{ValidColor.seafoam, seafoam},
			{ValidColor.neon_red, neon_red},
			{ValidColor.neon_gold, neon_gold},
			{ValidColor.neon_fuscia, neon_fuscia},
			{ValidColor.neon_orange, neon_orange},
			{ValidColor.neon_dark_purple, neon_dark_purple},

			{ValidColor.obstacles_light, obstacles_light},
			{ValidColor.obstacles_dark, obstacles_dark},
			{ValidColor.default1, default1},
			{ValidColor.default2, default2},
			{ValidColor.default3, default3},
			{ValidColor.default4, default4},
			{ValidColor.default5, default5},
			{ValidColor.default6, default6},
			{ValidColor.default7, default7},
			{ValidColor.default8, default8},
			{ValidColor.clownFish, clownFish},
			{ValidColor.crab, crab},
			{ValidColor.fish2, fish2},
			{ValidColor.otter, otter},
			{ValidColor.seal, seal},
			{ValidColor.seashell1, seashell1},
			{ValidColor.seashell2, seashell2},
			{ValidColor.star, star},
			{ValidColor.turtle, turtle},
			{ValidColor.urchin, urchin},
			{ValidColor.zen_pink, zen_pink},
			{ValidColor.zen_blue, zen_blue},
			{ValidColor.zen_green, zen_green},
			{ValidColor.zen_dark_pink, zen_dark_pink},
			{ValidColor.zen_wine, zen_wine},
			{ValidColor.zen_dark_green, zen_dark_green},
			{ValidColor.zen_yellow, zen_yellow},
			{ValidColor.zen_dark_blue, zen_dark_blue},
			{ValidColor.zen_light_green, zen_light_green},
			{ValidColor.zen_turquoise, zen_turquoise},
			{ValidColor.zen_orange, zen_orange},
		};

	}

}
