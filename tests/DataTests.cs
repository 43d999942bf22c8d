/*
 * Checks the game's data manager on a fresh scene per test. StartScene destroys every root object,
 * resets static player data, save folder, platform, level name, keys and volume, then lays out the
 * start scene as the example does. Tests run frames or call Data directly and read static state,
 * the scene and the save file in their own temp folder; shared static state is why tests run one
 * at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the engine stand-in keeps static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTests {

    static string NewFolder()
    {
        // The trailing slash matters: these tests build save paths by appending "highnoon.dat" to
        // the folder, not with Path.Combine.
        return Directory.CreateTempSubdirectory().FullName + "/";
    }

    // a new run of the game: an empty scene, then the start scene as the example lays it out
    static Data StartScene(string folder)
    {
        // Destroy ignores the kept flag, so this also clears the previous test's _assets, _dataMgr
        // and _soundMgr; SoundMgr's cached instance then compares equal to null and is looked up
        // afresh.
        foreach (GameObject go in Engine.Roots())
            UnityEngine.Object.Destroy(go);
        Data.playerData = new basicInfo();
        Application.persistentDataPath = folder;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.loadedLevelName = null;
        Input.held.Clear();
        // Neither 0 nor 1, so a test can tell which way the game set it.
        AudioListener.volume = 0.5f;
        return Program.LayOutScene();
    }

    static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    static basicInfo SaveFile(Data data)
    {
        return data.BinaryDeserialize<basicInfo>(Application.persistentDataPath + "highnoon.dat");
    }

    static void AssertSetUp(Data data, int gun, int bg)
    {
        // Set-up objects are clones of list prefabs, hence "(Clone)"; indexes are zero-based, so
        // gun 11 is gun_12.
        Assert.Equal(data.gunList[gun].name + "(Clone)", data.curGun.name);
        Assert.Equal(data.bgList[bg].name + "(Clone)", data.curBg.name);
    }

    [Fact]
    public void FirstStartSavesDefaultsAndLoadsMain()
    {
        Data data = StartScene(NewFolder());
        // Frame time grows 0.05 per frame, so main_sc is expected to load after 1.5 s but by 2.5 s
        // of frame time.
        RunFrames(30);
        Assert.Null(Application.loadedLevelName);
        RunFrames(20);

        basicInfo saved = SaveFile(data);
        Assert.Equal(0, saved.Gold);
        // First-start defaults: guns 0 and 1 owned, gun 1 equipped, sound on, gun and background
        // index 0 set up.
        Assert.Equal(new List<int> { 0, 1 }, saved.MyGunList);
        Assert.Equal(1, saved.EqipGun);
        Assert.True(saved.IsSoundOn);
        AssertSetUp(data, 0, 0);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("main_sc", Application.loadedLevelName);
    }

    [Fact]
    public void LaterStartReadsTheSaveFile()
    {
        string folder = NewFolder();
        Data data = StartScene(folder);
        Data.playerData.Gold = 500;
        Data.playerData.EqipGun = 12;
        Data.playerData.MyGunList.AddRange(new[] { 0, 1, 12 });
        // Writes the file the second start must read, since StartScene resets playerData to a
        // blank basicInfo.
        data.SaveData();

        data = StartScene(folder);
        RunFrames(50);
        Assert.Equal(500, Data.playerData.Gold);
        // IsSoundOn was never set before saving, so it loads false and the volume ends at 0.
        Assert.False(Data.playerData.IsSoundOn);
        AssertSetUp(data, 11, 3);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("main_sc", Application.loadedLevelName);
    }

    [Fact]
    public void WeaponSetupReplacesThePreviousGunAndBackground()
    {
        Data data = StartScene(NewFolder());
        Data.playerData.EqipGun = 12;
        data.SetAnimationStat();
        AssertSetUp(data, 11, 3);
        // Gun 12 is expected to choose the cut hit pair, weaponTime 2.7 and criminalDeathSoundNum
        // 2.
        Assert.Equal(Spine.spineObj.ANIMATIONSTATE.cut_hit_0, data.nhit_Ani_Stat);
        Assert.Equal(Spine.spineObj.ANIMATIONSTATE.cut_hit_1, data.hhit_Ani_Stat);
        Assert.Equal(2.7f, data.weaponTime);
        Assert.Equal(2, data.criminalDeathSoundNum);

        GameObject gun = data.curGun, bg = data.curBg;
        Data.playerData.EqipGun = 1;
        data.SetAnimationStat();
        Assert.True(gun == null && bg == null);
    }

    [Fact]
    public void RandomWeaponEquipsAnOwnedGun()
    {
        Data data = StartScene(NewFolder());
        // With gun 0 equipped random mode is expected; 7 is the only other owned gun, so the pick
        // is fixed and sets up gunList[6] and bgList[2].
        Data.playerData.MyGunList.AddRange(new[] { 0, 7 });
        Data.playerData.EqipGun = 0;
        data.SetAnimationStat();
        Assert.True(data.isRandomOn);
        Assert.Equal(7, Data.playerData.EqipGun);
        AssertSetUp(data, 6, 2);
    }

    [Fact]
    public void PoolsHoldInactiveClonesAndActivateInTurn()
    {
        Data data = StartScene(NewFolder());
        var pools = new[] { data.enemy_Pool, data.hit_Pool, data.aim_Pool, data.human_Pool, data.gold_Pool, data.bird_Pool };
        // Six clones per pool but four humans, all inactive under poolObj; enemy clones are named
        // 0 to 5 and bird clones carry the prefab name without "(Clone)".
        Assert.Equal(new[] { 6, 6, 6, 4, 6, 6 }, pools.Select(pool => pool.Count));
        Assert.All(pools.SelectMany(pool => pool), go => Assert.True(!go.activeInHierarchy && go.transform.parent == data.poolObj.transform));
        Assert.Equal(new[] { "0", "1", "2", "3", "4", "5" }, data.enemy_Pool.Select(go => go.name));
        Assert.Equal("birdObj", data.bird_Pool[0].name);

        // ActivateObj is expected to hand out inactive members in list order and give null once
        // all six are active.
        for (int i = 0; i < 6; i++)
        {
            Assert.Same(data.hit_Pool[i], data.ActivateObj(6, data.hit_Pool));
            Assert.True(data.hit_Pool[i].activeInHierarchy);
        }
        Assert.True(data.ActivateObj(6, data.hit_Pool) == null);
    }

    [Fact]
    public void ShopPurchaseTakesTheGoldOrShowsLackOfMoney()
    {
        Data data = StartScene(NewFolder());
        titleMgr title = new GameObject("_titleMgr").AddComponent<titleMgr>();
        title.lackOfMoneyPop = new GameObject("lackOfMoney");
        title.lackOfMoneyPop.SetActive(false);
        // shop entry "7" > grid > buy button > price label
        GameObject entry = new GameObject("7"), grid = new GameObject("grid"), button = new GameObject("buy"), price = new GameObject("price");
        grid.transform.parent = entry.transform;
        button.transform.parent = grid.transform;
        price.transform.parent = button.transform;
        // "1,200 G" is expected to read as 1200: with 1000 gold only the popup shows, while 1500
        // leaves 300 and adds gun 7, taken from the entry's name.
        price.AddComponent<UILabel>().text = "1,200 G";
        title.buyBtnList.Add(button);
        Data.playerData.MyGunList.AddRange(new[] { 0, 1 });

        Data.playerData.Gold = 1000;
        data.TryBuyWeapon(button);
        Assert.True(title.lackOfMoneyPop.activeInHierarchy && data.curPop == title.lackOfMoneyPop);
        Assert.Equal(1000, Data.playerData.Gold);
        Assert.Equal(new List<int> { 0, 1 }, Data.playerData.MyGunList);
        Assert.False(File.Exists(Application.persistentDataPath + "highnoon.dat"));

        Data.playerData.Gold = 1500;
        data.TryBuyWeapon(button);
        basicInfo saved = SaveFile(data);
        Assert.Equal(300, saved.Gold);
        Assert.Equal(new List<int> { 0, 1, 7 }, saved.MyGunList);
        Assert.False(button.activeInHierarchy);
        // Clip 2 of the seven laid out is expected to be the last one played.
        Assert.Same(SoundMgr.Instance.clipList[2], SoundMgr.Instance.GetComponent<AudioSource>().lastClip);
    }

    [Fact]
    public void RankingMathGivesPercentages()
    {
        Data data = StartScene(NewFolder());
        Data.playerData.R_kill = 3;
        Data.playerData.R_shot = 4;
        Data.playerData.R_head = 1;
        data.RankingMath();
        // Accuracy is kills over shots, 3 / 4 * 100 = 75; critical is heads over kills, 1 / 3 *
        // 100.
        Assert.Equal(75d, Data.playerData.R_Accuracy);
        Assert.Equal(1d / 3 * 100, Data.playerData.R_Critical);

        // before any shot or kill
        Data.playerData.R_kill = Data.playerData.R_shot = Data.playerData.R_head = 0;
        // With every tally zero both are expected to be 0, not NaN.
        data.RankingMath();
        Assert.Equal(0d, Data.playerData.R_Accuracy);
        Assert.Equal(0d, Data.playerData.R_Critical);
    }

    [Fact]
    public void HomeKeyOnAndroidAndExitSave()
    {
        Data data = StartScene(NewFolder());
        // One frame first, so Start calls run before the key is held.
        RunFrames(1);
        Data.playerData.Gold = 77;
        Application.platform = RuntimePlatform.Android;
        Input.held.Add(KeyCode.Home);
        // On Android, a frame with Home held is expected to save.
        RunFrames(1);
        Assert.Equal(77, SaveFile(data).Gold);

        Input.held.Clear();
        // quitCalled is static and would keep an earlier test's value.
        Application.quitCalled = false;
        Data.playerData.Gold = 88;
        data.Exit();
        Assert.Equal(88, SaveFile(data).Gold);
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void LevelLoadKeepsDataAndDoNotDestroyObj()
    {
        Data data = StartScene(NewFolder());
        GameObject plain = new GameObject("plain");
        Application.LoadLevelAsync("main_sc");
        // The unkept root is gone after the load, while _dataMgr stays a root and _soundMgr keeps
        // its DoNotDestroyObj.
        Assert.True(plain == null);
        Assert.True(data != null && mLib.Lib.getRootObj("_dataMgr") == data.gameObject);
        Assert.True(SoundMgr.Instance.GetComponent<DoNotDestroyObj>() != null);
    }

    [Fact]
    public void SecondDataDestroysItself()
    {
        Data data = StartScene(NewFolder());
        // The clone is active at the root, so it wakes at once; its Data is expected to destroy
        // its own object and leave the first as Instance.
        GameObject second = (GameObject)UnityEngine.Object.Instantiate(data.gameObject);
        Assert.True(second == null);
        Assert.Same(data, Data.Instance);
    }
}
