// The host's part, which Unity plays for the game: it builds the two scenes' objects, runs the
// frames, turns typed commands into mouse input and prints the screen as text.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Host.Boot();
Console.WriteLine(Host.Screen());
// Each typed line runs one command and prints the screen that follows it; the loop stops when
// ReadLine gives null at the end of input.
for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Host.Command(line));

public static class Host
{
	/// <summary>
	/// These are set when the altar room is built and read by Screen. Once LoadScene ends that room
	/// its Texts are marked destroyed, so the Unity-style == makes them equal null and Screen
	/// leaves them out.
	/// </summary>
	static Text roundCounter, points;

	public static void Boot()
	{
		SceneManager.AddScene("TitleScreen", () => new GameObject("StartButton").AddComponent<LoadFirstLevel>());
		SceneManager.AddScene("AltarRoom", BuildAltarRoom);
		SceneManager.LoadScene("TitleScreen");
		PlayerLoop.Frame();
	}

	// Positions are screen pixels, as the mouse's are.
	static void BuildAltarRoom()
	{
		new GameObject("GameData").AddComponent<GameData>();
		// The templates stand for prefabs: kept out of play under an inactive object.
		GameObject prefabs = new GameObject("Prefabs");
		// FindObjectsOfType and the frame loop skip anything not activeInHierarchy, so the
		// templates never run or show. A child such as Item keeps activeSelf true, so an
		// unparented clone of it is live.
		prefabs.SetActive(false);

		GameObject gameOverScreen = new GameObject("GameOverScreen");
		// Hidden at first, so FindObjectOfType cannot reach its ReloadGame, the again command says
		// the screen is not showing, and Screen prints no points line.
		gameOverScreen.SetActive(false);
		gameOverScreen.AddComponent<AudioSource>().clip = new AudioClip { name = "gameover" };
		points = Child(Child(gameOverScreen, "GameOverPoints"), "GameOverPointsValue").AddComponent<Text>();
		Child(gameOverScreen, "AgainButton").AddComponent<ReloadGame>();
		roundCounter = new GameObject("RoundCounter").AddComponent<Text>();
		roundCounter.text = "1";
		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<AudioSource>();
		AudioClip[] useClips = Enumerable.Range(1, 3).Select(i => new AudioClip { name = "use" + i }).ToArray();
		Set(manager.AddComponent<GameManager>(), ("gameOverScreen", gameOverScreen), ("roundCounter", roundCounter), ("useClips", useClips));

		GameObject item = Child(prefabs, "Item");
		item.AddComponent<Image>();
		Child(item, "Label").AddComponent<Text>();
		item.AddComponent<Draggable>();
		GameObject itemPanel = new GameObject("ItemPanel");
		itemPanel.transform.position = new Vector3(100, 100);
		// A child given this panel through SetParent takes the first free slot: local x 0, 100,
		// 200 and so on, so world (100, 100), (200, 100) onward.
		itemPanel.AddComponent<HorizontalLayoutGroup>().spacing = 100;
		Set(new GameObject("ItemGenerator").AddComponent<ItemGenerator>(), ("itemTemplate", item), ("itemPanel", itemPanel));

		GameObject kami = Child(prefabs, "Kami");
		KamiScript kamiScript = kami.AddComponent<KamiScript>();
		// Each part is a child Image and also the KamiScript field of the same name, so
		// Instantiate points a clone's fields at the clone's own parts; Screen reads them back by
		// child name.
		foreach (string part in new[] { "hair", "eyes", "chin", "happy", "angry" })
			Set(kamiScript, (part, Child(kami, part).AddComponent<Image>()));
		Set(new GameObject("KamiGenerator").AddComponent<KamiGenerator>(), ("kamiTemplate", kami), ("kamiPanel", new GameObject("KamiPanel")));

		for (int i = 0; i < 3; i++)
		{
			ReceiveDrop altar = new GameObject("Altar" + i).AddComponent<ReceiveDrop>();
			// The enum's first three values in order, one per altar at x 150, 300 and 450 on y
			// 400; Drag finds an altar by the value's lowercased name.
			altar.altartype = (ReceiveDrop.altarTypes)i;
			altar.transform.position = new Vector3(150 + 150 * i, 400);
		}
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	// Sets the [SerializeField] fields, as Unity's scene loader does.
	static void Set(object target, params (string field, object value)[] fields)
	{
		// A name that GetField cannot find as a non-public instance field, such as a public one,
		// makes it return null and SetValue throw NullReferenceException.
		foreach (var (field, value) in fields)
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	public static string Command(string line)
	{
		AudioSource.played.Clear();
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string told = null;
		// A blank line has no words, so FirstOrDefault gives null and the help text is shown; drag
		// with other than three words falls there too.
		switch (words.FirstOrDefault())
		{
			case "start":
				LoadFirstLevel startButton = Object.FindObjectOfType<LoadFirstLevel>();
				if (startButton == null) told = "No start button is on the screen.";
				else startButton.LoadTheGame();
				break;
			case "again":
				ReloadGame againButton = Object.FindObjectOfType<ReloadGame>();
				if (againButton == null) told = "The game over screen is not showing.";
				else againButton.Reload();
				break;
			case "drag" when words.Length == 3:
				told = Drag(words[1].ToLower(), words[2].ToLower());
				break;
			default:
				told = "Commands: start, drag ITEM TARGET (bless, sacrifice, use or X,Y), again.";
				break;
		}
		// One frame runs after every command, even a refused one, so new objects such as a
		// just-loaded scene's run Awake, Start and Update, and the frame after a drag's release
		// runs, before printing.
		PlayerLoop.Frame();
		return (told == null ? "" : told + "\n") + Screen();
	}

	// The mouse presses on the item, moves to the target and lets go, a frame at each step.
	static string Drag(string itemName, string targetName)
	{
		// Item names are matched, as stored, against the lowercased word, taking the first in
		// scene order; the altar's enum name is lowercased to match.
		Draggable item = Object.FindObjectsOfType<Draggable>().FirstOrDefault(d => d.itemName == itemName);
		ReceiveDrop altar = Object.FindObjectsOfType<ReceiveDrop>().FirstOrDefault(a => a.altartype.ToString().ToLower() == targetName);
		string[] xy = targetName.Split(',');
		Vector3 target;
		if (altar != null) target = altar.transform.position;
		else if (xy.Length == 2 && float.TryParse(xy[0], out float x) && float.TryParse(xy[1], out float y)) target = new Vector3(x, y);
		else return $"Unknown target {targetName}: bless, sacrifice, use or X,Y.";
		// The target is checked first, so a bad target is reported even when the item is missing
		// too.
		if (item == null) return $"No item {itemName} is in play.";
		Input.mousePosition = item.transform.position;
		// The first frame sees the button down at the item and the second sees it held at the
		// target; the release is seen only by the frame Command runs afterwards.
		Input.leftButton = true;
		PlayerLoop.Frame();
		Input.mousePosition = target;
		PlayerLoop.Frame();
		Input.leftButton = false;
		return null;
	}

	public static string Screen()
	{
		StringBuilder screen = new StringBuilder($"[{SceneManager.GetActiveScene().name}]\n");
		if (Object.FindObjectOfType<LoadFirstLevel>() != null) screen.Append("Start button (start)\n");
		if (roundCounter != null) screen.Append($"Round {roundCounter.text}\n");
		foreach (KamiScript kami in Object.FindObjectsOfType<KamiScript>())
			screen.Append($"Kami {Part(kami, "hair").sprite?.name} {Part(kami, "eyes").sprite?.name} {Part(kami, "chin").sprite?.name}: "
				+ $"happy {Part(kami, "happy").rectTransform.sizeDelta.y}, angry {Part(kami, "angry").rectTransform.sizeDelta.y}\n");
		foreach (Draggable item in Object.FindObjectsOfType<Draggable>())
		{
			Image image = item.GetComponent<Image>();
			string shows = image.sprite != null ? "sprite " + image.sprite.name : $"\"{item.GetComponentInChildren<Text>().text}\"";
			screen.Append($"Item {item.itemName}: {shows} on {image.color} at {item.transform.position}\n");
		}
		foreach (ReceiveDrop altar in Object.FindObjectsOfType<ReceiveDrop>())
			screen.Append($"Altar {altar.altartype} at {altar.transform.position}: {(altar.receivedObject != null ? altar.receivedObject.itemName : "empty")}\n");
		// The points Text shows only when GameOverScreen and GameOverPoints are both active, as
		// activeInHierarchy checks every parent.
		if (points != null && points.gameObject.activeInHierarchy) screen.Append($"Game over, points {points.text} (again)\n");
		if (AudioSource.played.Count > 0) screen.Append($"Sounds: {string.Join(", ", AudioSource.played)}\n");
		return screen.ToString();
	}

	/// <summary>
	/// Only a clone's root gets "(Clone)" and its children keep their names, so the part names
	/// built in BuildAltarRoom still find them.
	/// </summary>
	static Image Part(KamiScript kami, string part) => kami.transform.FindChild(part).GetComponent<Image>();
}
