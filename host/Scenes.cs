// The scene builders of the start: engine scenes are not written, so each level's builder creates the objects
// that the scripts find by name or that carry them, as Unity does when it loads a scene.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.Scenes[0] = Menu;
		Engine.Scenes[1] = Ride;
	}

	static GameObject Make(string name, float x, float y, params System.Type[] types)
	{
		GameObject go = new GameObject(name, types);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static T Load<T>(string path) where T : Object => Resources.Load(path) as T;

	static AnimationClip Clip(string name, float length, params AnimationEvent[] events) => new AnimationClip { name = name, length = length, events = events };

	static void Menu()
	{
		Make("LoadingStatus", 0.5f, 0.1f, typeof(GUIText));
		Make("StatusText", 0.02f, 0.98f, typeof(GUIText));
		Make("MenuManager", 0, 0, typeof(MainMenu), typeof(LevelGameManager), typeof(PhotonView)).GetComponent<PhotonView>().viewID = 1;
	}

	static void Ride()
	{
		GameObject pause = Make("PauseButton", 0.94f, 0.9f, typeof(GUITexture), typeof(ButtonControl));
		pause.transform.localScale = Vector3.zero;
		pause.guiTexture.pixelInset = new Rect(-32, -32, 64, 64);
		ButtonControl button = pause.GetComponent<ButtonControl>();
		button.ButtonType = ButtonControl.ButtonTypes.Toggle;
		button.TargetNames = new[] { "Game" };
		button.FunctionName = "OnPause";
		button.AdjustTextures = true;
		button.iPhoneNormal = Load<Texture2D>("Textures/iPhoneNormal");
		button.iPhonePressed = Load<Texture2D>("Textures/iPhonePressed");
		button.iPadNormal = Load<Texture2D>("Textures/iPadNormal");
		button.iPadPressed = Load<Texture2D>("Textures/iPadPressed");

		Make("CHolder", 0, 0);
		Make("CameraRoot", 0, 0);
		Make("Starter", 0.5f, 0.5f, typeof(Starter), typeof(Animation)).animation.clips = new[] { Clip("Countdown", 3.5f,
			new AnimationEvent { time = 3, function = "StartGame" }, new AnimationEvent { time = 3.5f, function = "DestroyStarter" }) };
		Make("Resumer", 0.5f, 0.5f, typeof(Animation)).animation.clips = new[] { Clip("Resume", 3) };
		Make("GPScoreText", 0.45f, 0.98f, typeof(GUIText));
		Make("BGAS", 0, 0, typeof(AudioSource)).tag = "MusicAS";

		GameObject map = Make("Map", 0, 0, typeof(GUITexture), typeof(Map));
		map.transform.localScale = Vector3.zero;
		map.guiTexture.texture = Load<Texture2D>("Textures/Map");
		map.guiTexture.pixelInset = new Rect(0, 0, 60, 250);

		SpeedOMeter meter = Make("SpeedOMeter", 0, 0, typeof(SpeedOMeter)).GetComponent<SpeedOMeter>();
		meter.transform.localPosition = new Vector3(850, 530, 0);
		meter.texture = Load<Texture2D>("Textures/Needle");
		meter.BGTexture = Load<Texture2D>("Textures/SpeedOMeter");

		KilometerReader reader = Make("KilometerReader", 0, 0, typeof(KilometerReader)).GetComponent<KilometerReader>();
		reader.Digits = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			reader.Digits[i] = new GameObject("Digit" + i).transform;
			reader.Digits[i].parent = reader.transform;
			reader.Digits[i].localPosition = new Vector3(-0.02f * i, 0, 0);
		}

		GameObject game = Make("Game", 0, 0, typeof(Game), typeof(VechiclesManager), typeof(PlayGameManager), typeof(PhotonView), typeof(Preference), typeof(GameAudio));
		game.GetComponent<Game>().nPlayer = Load<GameObject>("Prefabs/Bikers/Biker");
		game.GetComponent<PlayGameManager>().BikerPrefab = Load<GameObject>("NetBiker").transform;
		game.GetComponent<PhotonView>().viewID = 2;
		GameAudio gameAudio = game.GetComponent<GameAudio>();
		gameAudio.GameRunAS = Load<AudioClip>("Audio/GameRun");
		gameAudio.GameEndAS = Load<AudioClip>("Audio/GameEnd");
	}
}
