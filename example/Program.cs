// The engine's part: lays out the start scene as the editor would have saved it, then runs the frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program {

    // prefabs are assets, not scene objects: they wait under a kept, inactive root
    static GameObject assets;

    /// <summary>
    /// Puts each prefab under the inactive _assets root, so its components never wake or run and
    /// GameObject.Find skips it; assets must already be set by LayOutScene.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = assets.transform;
        return go;
    }

    public static Data LayOutScene()
    {
        assets = new GameObject("_assets");
        assets.SetActive(false);
        // Keeping this root carries every prefab through level loads, which destroy only unkept
        // root objects.
        UnityEngine.Object.DontDestroyOnLoad(assets);

        GameObject soundMgr = new GameObject("_soundMgr");
        // Seven clips, clip0 to clip6, so SoundMgr.StartSound accepts indexes 0 to 6 only.
        soundMgr.AddComponent<SoundMgr>().clipList = Enumerable.Range(0, 7).Select(i => new AudioClip { name = "clip" + i }).ToList();
        soundMgr.AddComponent<DoNotDestroyObj>();

        // Unity wakes scene objects after loading their values
        GameObject dataMgr = new GameObject("_dataMgr");
        dataMgr.SetActive(false);
        Data data = dataMgr.AddComponent<Data>();
        data.poolObj = new GameObject("poolObj");
        data.poolObj.transform.parent = dataMgr.transform;
        data.gg = Prefab("gg");
        data.hit = Prefab("hit");
        data.aim = Prefab("aim");
        data.human = Prefab("human");
        data.goldObj = Prefab("goldObj");
        data.birdObj = Prefab("birdObj");
        for (int i = 1; i <= 5; i++)
            data.bgList.Add(Prefab("bg_" + i));
        for (int i = 1; i <= 20; i++)
            data.gunList.Add(Prefab("gun_" + i));
        // Activating only now fires Data's Awake with every field above already filled.
        dataMgr.SetActive(true);
        return data;
    }

    public static int Main(string[] args)
    {
        // A first argument moves the save folder there, creating it if missing.
        if(args.Length > 0)
        {
            Directory.CreateDirectory(args[0]);
            Application.persistentDataPath = args[0];
        }
        string path = Path.Combine(Application.persistentDataPath, "highnoon.dat");
        // Checked before the scene is laid out, since the run itself can write the file.
        bool saved = File.Exists(path);

        Data data = LayOutScene();
        // Runs frames until main_sc is the loaded level, failing with exit code 1 after 1000
        // frames (50 s of frame time at 0.05 per frame).
        for (int frame = 0; Application.loadedLevelName != "main_sc"; frame++)
        {
            if(frame == 1000)
            {
                Console.WriteLine("main_sc was not loaded after 1000 frames");
                return 1;
            }
            Engine.Frame();
        }

        basicInfo player = Data.playerData;
        Console.WriteLine((saved ? "later start: save file read from " : "first start: save file made at ") + path);
        Console.WriteLine("gold " + player.Gold + ", guns owned " + string.Join(", ", player.MyGunList) + ", gun equipped " + player.EqipGun);
        Console.WriteLine("set up: " + data.curGun.name + ", " + data.curBg.name + "; sound " + (AudioListener.volume > 0 ? "on" : "off"));
        Console.WriteLine("level loaded: " + Application.loadedLevelName);
        // Shows what survived the level load, such as the kept _assets root.
        Console.WriteLine("root objects left: " + string.Join(", ", Engine.Roots().Select(go => go.name)));
        return 0;
    }
}
