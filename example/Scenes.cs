// The scenes that the code loads, built in code with the objects and inspector values their scripts
// read; art and sound are blank placeholders.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vuforia;

public static class Scenes
{
	// The app's build order: LevelController takes "Barcode" for level 1.
	public static void App()
	{
		Add("Start", Start);
		Add("Barcode", Barcode);
		Add("Tutorial", Tutorial);
		Add("BookSelector", BookSelector);
		Add("AR", AR);
		Add("package", () => { Marker(); Obj("DataSetLoader").AddComponent<DataSetLoader>(); });
		Add("Web", () => Obj("DataSetLoader").AddComponent<DataSetLoader>());
	}

	// The content package's own build order: MenuManager takes level 0 for the marker scene.
	public static void Package()
	{
		Add("Marker", Marker);
		Add("Browse", Browse);
	}

	static void Add(string name, System.Action build)
	{
		Engine.scenes.Add(new System.Collections.Generic.KeyValuePair<string, System.Action>(name, build));
	}

	static void Start()
	{
		Obj("LevelController").AddComponent<LevelController>();
		var popups = Obj("PopupManager").AddComponent<PopupManager>();
		popups.Notification = Popup<PopupManager.NotificationPopup>(popups.gameObject, "Notification");
		popups.Answer = Popup<PopupManager.AnswerPopup>(popups.gameObject, "Answer");
		popups.Answer.negative = Btn("", popups.Answer.gameObject, null);
		popups.Answer.positive = Btn("", popups.Answer.gameObject, null);
		Obj("DataChecker").AddComponent<DataChecker>().mText = Label("Text", null);
	}

	static T Popup<T>(GameObject parent, string name) where T : PopupManager.NotificationPopup, new()
	{
		var popup = Obj(name, parent).AddComponent<T>();
		popup.title = Label("Title", popup.gameObject);
		popup.content = Label("Content", popup.gameObject);
		popup.gameObject.SetActive(false);
		return popup;
	}

	static void Tutorial()
	{
		var page = Obj("TutorialPage").AddComponent<TutorialPage>();
		page.title = Label("Title", page.gameObject);
		page.content = Label("Content", page.gameObject);
		page.image = Obj("Image", page.gameObject).AddComponent<RawImage>();
		var controller = Obj("TutorialController").AddComponent<TutorialController>();
		controller.tutorialPage = page;
		page.button = Btn("TOVÁBB", page.gameObject, controller.Next);
		controller.pages = new[]
		{
			TutorialPage("Válassz könyvet", "Koppints a könyved borítójára.", "tutorial1"),
			TutorialPage("Olvasd be a kódot", "Tartsd a kamerát az oldalon levő kód fölé.<br>A tartalom magától betöltődik.", "tutorial2"),
			TutorialPage("Jó szórakozást", "Az oldalszámokra koppintva is megnyithatod a tartalmakat.", null)
		};
	}

	static TutorialController.TutorialPageContent TutorialPage(string title, string text, string image)
	{
		return new TutorialController.TutorialPageContent { title = title, text = text, image = image == null ? null : Texture(image, 320, 240) };
	}

	static void BookSelector()
	{
		var prefab = Engine.Prefab(Sized(Obj("BookButton"), 200, 300));
		prefab.AddComponent<RawImage>();
		var book = prefab.AddComponent<BookButton>();
		book.clip = new AudioClip { name = "click" };
		prefab.AddComponent<Button>().onClick.AddListener(book.Click);
		var controller = Obj("BookSelectorController").AddComponent<BookSelectorController>();
		controller.bookButtonPrefab = prefab;
		controller.scrollContent = Sized(Obj("Content"), 0, 600);
	}

	static void Barcode()
	{
		Obj("ARCamera").AddComponent<QCARBehaviour>();
		Obj("CameraImage").AddComponent<RawImage>().gameObject.AddComponent<CameraImage>();
		Obj("DataMatrixManager").AddComponent<DataMatrixManager>().clip = new AudioClip { name = "beep" };

		var pageButton = Engine.Prefab(Sized(Obj("PageButton"), 100, 100));
		pageButton.AddComponent<Button>().onClick.AddListener(pageButton.AddComponent<PageButtonScript>().Click);
		Label("Text", pageButton);
		var buttons = Obj("ButtonLoader").AddComponent<ButtonLoader>();
		buttons.buttonPrefab = pageButton;
		buttons.scrollContent = Sized(Obj("PageButtons"), 0, 100);

		var title = Engine.Prefab(Sized(Obj("ContentTitle"), 600, 50));
		title.AddComponent<Text>().text = "Tartalmak";
		var line = Engine.Prefab(Sized(Obj("ContentLine"), 600, 50));
		var content = line.AddComponent<ContentLine>();
		content.pageNumber = Label("PageNumber", line);
		content.title = Label("Title", line);
		content.size = Label("Size", line);
		content.downloadingImage = Obj("Downloading", line);
		content.downloadingImage.AddComponent<RawImage>().texture = Texture("letöltés", 0, 0);
		content.downloadButton = Btn("Letöltés", line, content.Download).gameObject;
		content.refreshButton = Btn("Frissítés", line, content.Download).gameObject;
		content.deleteButton = Btn("Törlés", line, content.Delete).gameObject;
		var list = Obj("ContentLineLoader").AddComponent<ContentLineLoader>();
		list.titlePrefab = title;
		list.buttonPrefab = line;
		list.scrollContent = Sized(Obj("ContentList"), 600, 0);

		Btn("AR", null, () => LevelController.Instance.LoadARLevel());
	}

	static void AR()
	{
		Obj("ARCamera").AddComponent<QCARBehaviour>();
		var loader = Obj("ARLoader").AddComponent<ARLoader>();
		loader.dataText = Label("Data", loader.gameObject);
		loader.gameObject.AddComponent<DataSetLoader>();
		Btn("Vissza", null, loader.Back);
	}

	// The marker scene: four image targets, two for each object; the first of each pair is near
	// the camera, the second far.
	static void Marker()
	{
		var camera = Camera();
		var planets = Planets(camera);
		var manager = Manager(planets, "Olvasd be az oldalon levő jelölőt!");
		var tracking = manager.gameObject.AddComponent<ObjectTracking>();
		Set(tracking, "markersPos", Enumerable.Range(0, 4).Select(i =>
		{
			var target = Obj("ImageTarget" + i).AddComponent<ImageTargetBehaviour>();
			target.transform.localPosition = new Vector3(0, 0, i % 2 == 0 ? 5 : 30);
			return Obj("Position", target.gameObject).transform;
		}).ToArray());
		Set(tracking, "objects", planets);
		Set(tracking, "narratorSounds", new[] { "narráció: Föld", "narráció: Hold" }.Select(name =>
		{
			var source = Obj("Narrator").AddComponent<AudioSource>();
			source.clip = new AudioClip { name = name };
			return source;
		}).ToArray());
		var sunSystem = Obj("SunSystem");
		var sunGizmo = Obj("SunGizmo", sunSystem);
		var sun = Obj("Sun", sunGizmo).AddComponent<Renderer>().transform;
		sun.localPosition = new Vector3(0, 10, 0);
		Set(tracking, "sunSystem", sunSystem);

		var sunManager = manager.gameObject.AddComponent<SunManager>();
		var slider = Obj("TimeSlider").AddComponent<Slider>();
		slider.onValueChanged.AddListener(sunManager.SetSunPos);
		slider.onValueChanged.AddListener(sunManager.PlaySliderSound);
		Set(sunManager, "mainCamera", camera.gameObject);
		Set(sunManager, "sunGizmo", sunGizmo.transform);
		Set(sunManager, "sun", sun);
		Set(sunManager, "sunHeight", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0), new Keyframe(1, 1)));
		Set(sunManager, "timeDisplay", Label("Time", null));
		Set(sunManager, "timeSlider", slider);
		Set(sunManager, "sliderSound", new AudioClip { name = "slider" });
		Btn("Böngészés", null, () => { manager.PlayButtonSound(); manager.LoadScene(1); });
	}

	static void Browse()
	{
		var manager = Manager(Planets(Camera()), "");
		ClickSound(Btn("<", null, () => manager.ChangeObject(-1)));
		ClickSound(Btn(">", null, () => manager.ChangeObject(1)));
		Btn("Jelölő", null, () => { manager.PlayButtonSound(); manager.LoadScene(0); });
	}

	static Transform Camera()
	{
		var camera = Obj("ARCamera");
		camera.tag = "MainCamera";
		camera.AddComponent<QCARBehaviour>();
		return camera.transform;
	}

	static MenuManager Manager(GameObject[] planets, string scanHelp)
	{
		var manager = Obj("Manager").AddComponent<MenuManager>();
		Set(manager, "scanHelp", Label("ScanHelp", null, scanHelp).gameObject);
		Set(manager, "pageText", Label("PageText", null));
		Set(manager, "pageStrings", new[] { "A Föld a Nap körül kering.", "A Hold a Föld körül kering." });
		Set(manager, "noMarkerObjects", planets);
		Set(manager, "screenFadeAnim", Obj("ScreenFade").AddComponent<Animator>());
		Set(manager, "buttonSound", new AudioClip { name = "button" });
		return manager;
	}

	// The Earth carries the volcano, its scrolling clouds and a label that turns to the camera.
	static GameObject[] Planets(Transform camera)
	{
		var earth = Engine.Prefab(Obj("Föld"));
		earth.AddComponent<Renderer>();
		Obj("Clouds", earth).AddComponent<Renderer>().gameObject.AddComponent<ScrollingUVs_Layers>();
		Label("Label", earth, "Föld").gameObject.AddComponent<TextRotate>();
		var volcano = Obj("Volcano", earth).AddComponent<VulcanoManager>();
		volcano.camera = camera;
		Obj("Lava", volcano.gameObject).AddComponent<ParticleSystem>();
		Obj("Eruption", volcano.gameObject).AddComponent<AudioSource>();
		Set(volcano, "mountainRenderer", Obj("Mountain", volcano.gameObject).AddComponent<Renderer>());
		Set(volcano, "fadeSideRenderers", new[] { Obj("Side", volcano.gameObject).AddComponent<Renderer>() });
		var moon = Engine.Prefab(Obj("Hold"));
		moon.AddComponent<Renderer>();
		return new[] { earth, moon };
	}

	static void ClickSound(Button button)
	{
		button.gameObject.AddComponent<ClickSound>().clip = new AudioClip { name = "click" };
	}

	static GameObject Obj(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		var label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Btn(string label, GameObject parent, UnityAction click)
	{
		var button = Obj(label, parent).AddComponent<Button>();
		Label("Text", button.gameObject, label);
		if (click != null) button.onClick.AddListener(click);
		return button;
	}

	static GameObject Sized(GameObject go, float width, float height)
	{
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		return go;
	}

	static Texture2D Texture(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	// An inspector value of a private [SerializeField].
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
