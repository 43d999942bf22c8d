/*
 * Keeps one persistent manager that holds the player's saved profile, the prebuilt object pools
 * and the settings for the equipped weapon. Awake fills six pools with inactive instances under
 * poolObj. Start then writes a default profile or reads the binary save file, applies the sound
 * flag, derives the weapon settings from the equipped gun number and loads the main scene after a
 * delay. SetAnimationStat is the central step: it destroys the previous gun and background
 * instances, creates new persistent ones and resets the animation states, counts and sound
 * numbers, so it must run again whenever EqipGun changes. Purchases, ranking stats and exit all
 * change the static playerData and write it back through SaveData.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic; 
using System;
using Spine;

/// <summary>
/// Only one instance is kept: Awake destroys the GameObject of any Data that wakes while another is
/// registered, and keeps the first across scene loads.
/// </summary>
public class Data : MonoBehaviour {

    public spineObj.ANIMATIONSTATE gun_Ani_Stat;
    public spineObj.ANIMATIONSTATE gun_Atk_Ani_Stat;
    public spineObj.ANIMATIONSTATE nhit_Ani_Stat;
    public spineObj.ANIMATIONSTATE hhit_Ani_Stat;
    public spineObj.ANIMATIONSTATE map_Ani_0;
    public spineObj.ANIMATIONSTATE map_Ani_1;
    public spineObj.ANIMATIONSTATE map_Ani_2;
    public spineObj.ANIMATIONSTATE map_Ani_3;
    public spineObj.ANIMATIONSTATE map_Ani_4;

    /// <summary>
    /// Set by SetAnimationStat. In every weapon case huNum is four times birdNum and monNum is six
    /// times it. For example, weapon 3 gives birdNum 2, huNum 8 and monNum 12, and weapons 1, 11,
    /// 13 and 16 give all zeros.
    /// </summary>
    public int monNum;
    public int huNum;
    public int birdNum;

    public GameObject logo;

    public GameObject poolObj;
    public GameObject goldObj;
    public GameObject gg;
    public GameObject hit;
    public GameObject aim;
    public GameObject human;
    public GameObject birdObj;

    /// <summary>
    /// Filled once in Awake with inactive instances. ActivateObj treats any inactive entry as free,
    /// so an object becomes reusable as soon as it is deactivated.
    /// </summary>
    public List<GameObject> enemy_Pool;
    public List<GameObject> aim_Pool;
    public List<GameObject> human_Pool;
    public List<GameObject> hit_Pool;
    public List<GameObject> gold_Pool;
    public List<GameObject> bird_Pool;


    public List<GameObject> bgList = new List<GameObject>(); // 무기별 bg 이미지 저장
    public List<GameObject> gunList = new List<GameObject>(); // 무기 저장

    /// <summary>
    /// Owned by this class: SetMapAni and SetAnimationStat create these and mark them persistent,
    /// and only ResetData destroys them.
    /// </summary>
    public GameObject curBg; // 현재 무기에 대한 bg 이미지를 선택
    public GameObject curGun; // 현재 무기설정

    public spineObj.ANIMATIONSTATE bullet_Ani_idle;
    public spineObj.ANIMATIONSTATE bullet_Ani_load;
    public spineObj.ANIMATIONSTATE bullet_Ani_shot;

    public int shootingSoundNum; // shooting 사운드 번호
    public int reloadSoundNum;  // reload 사운드 번호

    /// <summary>
    /// SetAnimationStat resets this to 0 each time, and only weapons 4, 8, 12 and 18 set it to 2.
    /// </summary>
    public int criminalDeathSoundNum; // 악수일때만.

    /// <summary>
    /// Set true when weapon 0 is equipped; SetRandom_00 picks a random owned weapon only while this
    /// is true.
    /// </summary>
    public bool isRandomOn;

    public int wantToBuyNum; // 사고자 하는 무기 번호

    /// <summary>
    /// Static, so the profile is shared by every Data instance and outlives it; GetDataFromBinary
    /// replaces it as a whole.
    /// </summary>
    public static basicInfo playerData = new basicInfo();
    /// <summary>
    /// Backing field for Instance; Awake sets it to the first Data that wakes.
    /// </summary>
    static Data mine = null;

    public GameObject curPop; // 현재 팝업
    bool isFirstIn;
    public string couponStr;

    /// <summary>
    /// Resolves the singleton lazily. It looks up a root object named _dataMgr and takes its Data
    /// component, or creates that object with a new Data when the lookup returns null. A found
    /// object without a Data component leaves mine null, so the next access repeats the lookup.
    /// </summary>
    public static Data Instance {
        get {
            if(mine == null)
            {
                GameObject go = null;
                
                if((go = mLib.Lib.getRootObj("_dataMgr")) == null)
                {
                    go = new GameObject("_dataMgr");
                    mine = go.AddComponent<Data>();
                }
                else
                {
                    mine = go.GetComponent<Data>();
                }
            }
            return mine;
        }
    }



    /// <summary>
    /// Set per weapon by SetAnimationStat, rising from 2.5 for weapons 1 and 2 to 3.0 for weapons
    /// 17 to 20.
    /// </summary>
    public float weaponTime;

    /// <summary>
    /// Assigned in Awake, so Start and every save or load depend on Awake having run first.
    /// </summary>
    private string path;
    void Awake()
    {
        // Destroy takes effect at the end of the frame, so the rest of this Awake still runs on
        // the duplicate.
        if(mine != null && mine != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            mine = this;
        }

        // The lists are created fresh here so MakePool always starts from an empty list, which its
        // index-based access needs.
        enemy_Pool = new List<GameObject>();
        aim_Pool = new List<GameObject>();
        human_Pool = new List<GameObject>();
        hit_Pool = new List<GameObject>();
        gold_Pool = new List<GameObject>();
        bird_Pool = new List<GameObject>();


        // 오브젝트 풀 만들기
        MakePool(gg, poolObj.transform, 6, enemy_Pool);

        // MakePool names each enemy after the prefab; this loop renames them "0" to "5" so each
        // enemy's name is its index in enemy_Pool.
        for (int index = 0; index < enemy_Pool.Count; index++)
        {
            enemy_Pool[index].name = index.ToString();
        }

        MakePool(hit, poolObj.transform, 6, hit_Pool);
        MakePool(aim, poolObj.transform, 6, aim_Pool);
        MakePool(human, poolObj.transform, 4, human_Pool);
        MakePool(goldObj, poolObj.transform, 6, gold_Pool);
        MakePool(birdObj, poolObj.transform, 6, bird_Pool);

        // persistentDataPath is kept between app runs; Start checks this file to tell a first
        // launch from a later one.
        path = Path.Combine(Application.persistentDataPath, "highnoon.dat");
    }

    void Start()
    {
        couponStr = "ckoo30";
        // A missing file means a first launch: sound is forced on and SaveInitialData writes the
        // defaults. Both branches go on to SetAnimationStat and the scene-loading coroutine.
        if(!File.Exists(path))
        {
            playerData.IsSoundOn = true;
            SoundMgr.Instance.StartAllSound();
            SaveInitialData();
        }
        else
        {
            GetDataFromBinary();
        }

        // Runs after either branch so the loaded or default flag decides the final sound state; on
        // a first launch StartAllSound is therefore called twice.
        if(playerData.IsSoundOn)
        {
            SoundMgr.Instance.StartAllSound();
        }
        else
        {
            SoundMgr.Instance.StopAllSound();
        }
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so SaveData runs once per frame for as
        // long as Home or Menu stays pressed on Android.
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Menu))
            {
                SaveData();
            }
        }
    }

    // pool만들기
    void MakePool(GameObject obj, Transform papa, int size, List<GameObject> pool)
    {
        // Instantiates size copies of obj under papa. Each copy is renamed to obj.name, which
        // drops Unity's "(Clone)" suffix, and then deactivated. pool[i] is the item just added
        // only when the list starts empty, as Awake ensures.
        for (int i = 0; i < size; i++)
        {
            var temp = Instantiate(obj) as GameObject;
            pool.Add(temp);
            pool[i].transform.parent = papa;
            pool[i].name = obj.name;
            pool[i].SetActive(false);
        }
    }

    /// <summary>
    /// Switches on and returns the first inactive object among the first size entries, or returns
    /// null when all of them are active; size must not exceed pool.Count. For example, in a 6-item
    /// pool whose items 0 and 1 are active, item 2 is activated and returned.
    /// </summary>
    public GameObject ActivateObj(int size, List<GameObject> pool)
    {
        // 버퍼크기만큼 트라이
        for (int index = 0; index < size; index++)
        {
            // 꺼진 놈 찾으면
            if(!pool[index].activeInHierarchy)
            {
                pool[index].SetActive(true);
                return pool[index];
            }
        }
        return null;
    }

    // 처음 저장하는 데이터
    private void SaveInitialData()
    {
        // Default profile: no gold or score, weapons 0 and 1 owned, weapon 1 equipped and every
        // ranking counter at zero.
        playerData.Gold = 0;
        playerData.BestScore = 0;
        playerData.EqipGun = 1;
        playerData.MyGunList.Add(0);
        playerData.MyGunList.Add(1);
        playerData.R_kill = 0;
        playerData.R_Accuracy = 0;
        playerData.R_Critical = 0;
        playerData.R_muderer = 0;
        playerData.R_shot = 0;
        playerData.IsSoundOn = true;
        playerData.R_head = 0;
        playerData.IsCouponUsed = false;

        // Both branches write the profile to path, and FileMode.Create in BinarySerialize makes
        // the write the same whether or not the file exists.
        if(!File.Exists(path))
        {
            BinarySerialize(playerData, path);
            basicInfo temp = BinaryDeserialize<basicInfo>(path);
        }
        else
        {
            BinarySerialize(playerData, path);
        }
        // Derives the settings for weapon 1, then loads main_sc once the coroutine's delay has
        // passed.
        SetAnimationStat();
        StartCoroutine(GoToNextSc());
    }

    public void GetDataFromBinary()
    {
        // Replaces the whole static profile with the file's contents; a missing file throws from
        // FileMode.Open.
        playerData = BinaryDeserialize<basicInfo>(path);
        SetAnimationStat();

        StartCoroutine(GoToNextSc());
    }

    public void BinarySerialize<T>(T t, string filePath)
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // FileMode.Create creates the file or truncates an existing one, so each save fully
        // replaces the previous contents.
        FileStream fileStream = new FileStream(filePath, FileMode.Create);
        binaryFormatter.Serialize(fileStream, t);
        fileStream.Close();
    }

    public T BinaryDeserialize<T>(string filePath)
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // The using block closes the stream even when Deserialize throws; the cast throws
        // InvalidCastException if the stored object is not a T.
        using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
        {
            return (T)binaryFormatter.Deserialize(fileStream);
        }
    }

    public void SaveData()
    {
        BinarySerialize(playerData, path);
    }

    private IEnumerator GoToNextSc()
    {
        // Keeps the current scene up for two seconds, then loads main_sc asynchronously and yields
        // each frame until the load is done.
        yield return new WaitForSeconds(2f);
        AsyncOperation async = Application.LoadLevelAsync("main_sc");
        while(!async.isDone)
        {
            // progress runs from 0 to 1, so 0.45 becomes 45 here and rounds to 45.
            float progress = async.progress * 100; // 로딩바 퍼센트 계산
            int pRounded = Mathf.RoundToInt(progress);

            if(async.progress >= 0.9f)
            {
            }

            // Yielding any value that is not a wait instruction resumes the loop on the next
            // frame.
            yield return true;
        }
    }

    /// <summary>
    /// The gun and background are marked DontDestroyOnLoad, so only this explicit Destroy removes
    /// them. SetAnimationStat calls it first so that each weapon change leaves a single gun and a
    /// single background.
    /// </summary>
    public void ResetData()
    {
        Destroy(curGun);
        Destroy(curBg);
    }

    public void SetAnimationStat()
    {
        ResetData();

        // Reset here so that only the weapons that set it end with a nonzero value.
        criminalDeathSoundNum = 0;

        // Weapon n from 1 to 20 instantiates gunList[n-1] and passes n to SetMapAni, so gunList
        // needs at least n entries. An EqipGun outside 0 to 20 matches no case: the old gun and
        // background are already destroyed, and every other field keeps its previous value.
        switch (playerData.EqipGun)
		{
		// Weapon 0 sets nothing itself. It turns random mode on, and SetRandom_00 equips a
		// randomly chosen owned weapon and re-enters this method with that number.
		case 0:
			playerData.EqipGun = 0;
            isRandomOn = true;
			SetRandom_00();
			break;
		case 1:
                weaponTime = 2.5f;
                monNum = 0;
                huNum = 0;
                birdNum = 0;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_0;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_0;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_0;

                SetMapAni(1);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[0]);
                DontDestroyOnLoad(curGun);

                shootingSoundNum = 4;
                reloadSoundNum = 1;
			break;
		case 2:
                weaponTime = 2.5f;
                monNum = 6;
                huNum = 4;
                birdNum = 1;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_1;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_1;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_1;

                SetMapAni(2);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[1]);
                DontDestroyOnLoad(curGun);

                shootingSoundNum = 4;
                reloadSoundNum = 1;
			break;
		case 3:
                monNum = 12;
                huNum = 8;
                birdNum = 2;
                weaponTime = 2.6f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_2;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_2;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_2;

                SetMapAni(3);

                // Weapon 3 is the only weapon that uses the laser hit states.
                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.laser_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.laser_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[2]);
                DontDestroyOnLoad(curGun);

                shootingSoundNum = 3;
                reloadSoundNum = 3;
			break;
		case 4:	
                monNum = 18;
                huNum = 12;
                birdNum = 3;
                weaponTime = 2.6f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_3;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_3;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_3;

                SetMapAni(4);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[3]);
                shootingSoundNum = 4;
                reloadSoundNum = 1;
                criminalDeathSoundNum = 2;
                DontDestroyOnLoad(curGun);
			break;
		case 5:
                monNum = 24;
                huNum = 16;
                birdNum = 4;
                weaponTime = 2.6f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_4;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_4;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_4;

                SetMapAni(5);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[4]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 4;
                reloadSoundNum = 1;
			break;
		case 6:
                monNum = 6;
                huNum = 4;
                birdNum = 1;
                weaponTime = 2.7f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_5;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_5;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_5;

                SetMapAni(6);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[5]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 5;
                reloadSoundNum = 3;
			break;
		case 7:
                monNum = 12;
                huNum = 8;
                birdNum = 2;
                weaponTime = 2.7f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_6;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_6;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_6;

                SetMapAni(7);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[6]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 6;
                reloadSoundNum = 2;
			break;
		case 8:
                monNum = 18;
                huNum = 12;
                birdNum = 3;
                weaponTime = 2.8f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_7;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_7;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_7;

                SetMapAni(8);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[7]);
                DontDestroyOnLoad(curGun);

                shootingSoundNum = 6;
                reloadSoundNum = 2;
                criminalDeathSoundNum = 2;
			break;
		case 9:
                monNum = 12;
                huNum = 8;
                birdNum = 2;
                weaponTime = 2.8f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_8;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_8;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_8;

                SetMapAni(9);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[8]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 5;
                reloadSoundNum = 3;
			break;
		case 10:
                monNum = 6;
                huNum = 4;
                birdNum = 1;
                weaponTime = 2.9f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_9;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_9;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_9;

                SetMapAni(10);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[9]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 4;
                reloadSoundNum = 1;
			break;
            case 11:
                monNum = 0;
                huNum = 0;
                birdNum = 0;
                weaponTime = 2.9f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_10;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_10;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_10;

                SetMapAni(11);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.gun_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[10]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 1;
                reloadSoundNum = 2;
            break;
		case 12:
                monNum = 18;
                huNum = 12;
                birdNum = 3;
                weaponTime = 2.7f;
                // Weapons 12 to 16 use bullet states numbered 100 to 104 and weapons 17 to 20 use
                // 200 to 203, instead of continuing on from 10.
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_100;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_100;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_100;

                SetMapAni(12);

                // Weapons 12 to 17 share the cut hit states, while weapons 18, 19 and 20 each have
                // their own pair.
                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[11]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 2;
                reloadSoundNum = 0;
                criminalDeathSoundNum = 2;
			break;
            case 13:
                monNum = 0;
                huNum = 0;
                birdNum = 0;
                weaponTime = 2.7f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_101;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_101;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_101;

                SetMapAni(13);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[12]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 2;
                reloadSoundNum = 0;
			break;
            case 14:
                monNum = 24;
                huNum = 16;
                birdNum = 4;
                weaponTime = 2.7f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_102;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_102;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_102;

                SetMapAni(14);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[13]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 2;
                reloadSoundNum = 0;
			break;
            case 15:
                monNum = 6;
                huNum = 4;
                birdNum = 1;
                weaponTime = 2.8f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_103;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_103;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_103;

                SetMapAni(15);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[14]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 2;
                reloadSoundNum = 0;
            break;
            case 16:
                monNum = 0;
                huNum = 0;
                birdNum = 0;
                weaponTime = 2.8f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_104;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_104;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_104;

                SetMapAni(16);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[15]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 2;
                reloadSoundNum = 0;
			break;
            case 17:
                monNum = 12;
                huNum = 8;
                birdNum = 2;
                weaponTime = 3.0f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_200;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_200;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_200;

                SetMapAni(17);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.cut_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[16]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 6;
                reloadSoundNum = 2;
            break;
            case 18:
                monNum = 18;
                huNum = 12;
                birdNum = 3;
                weaponTime = 3.0f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_201;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_201;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_201;

                SetMapAni(18);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.rabbit_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.rabbit_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[17]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 0;
                reloadSoundNum = 3;
                criminalDeathSoundNum = 2;
            break;
            case 19:
                monNum = 24;
                huNum = 16;
                birdNum = 4;
                weaponTime = 3.0f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_202;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_202;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_202;

                SetMapAni(19);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.cat_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.cat_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[18]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 0;
                reloadSoundNum = 3;
            break;
            case 20:
                monNum = 24;
                huNum = 16;
                birdNum = 4;
                weaponTime = 3.0f;
                bullet_Ani_idle = spineObj.ANIMATIONSTATE.idle_203;
                bullet_Ani_load = spineObj.ANIMATIONSTATE.load_203;
                bullet_Ani_shot = spineObj.ANIMATIONSTATE.shot_203;

                SetMapAni(20);

                nhit_Ani_Stat = spineObj.ANIMATIONSTATE.tuna_hit_0;
                hhit_Ani_Stat = spineObj.ANIMATIONSTATE.tuna_hit_1;

                // 무기세팅
                curGun = (GameObject)Instantiate(gunList[19]);
                DontDestroyOnLoad(curGun);
                shootingSoundNum = 0;
                reloadSoundNum = 3;
            break;
        }
    }

    /// <summary>
    /// Maps a weapon number to one of five backgrounds: bgList[0] for 1, 11, 13 and 16; bgList[1]
    /// for 2, 6, 10 and 15; bgList[2] for 3, 7, 9 and 17; bgList[3] for 4, 8, 12 and 18. Any other
    /// number, such as 5, 14, 19 or 20, falls through to bgList[4]. The copy is made persistent and
    /// stored in curBg until ResetData destroys it.
    /// </summary>
    void SetMapAni(int num)
    {
        // bg set
        if(num == 1 || num == 13 || num == 16 || num == 11)
        {
            // 현재무기 맵세팅
            curBg = (GameObject)Instantiate(bgList[0]);
            DontDestroyOnLoad(curBg);
        }
        else if(num == 2 || num == 6 || num == 15 || num == 10)
        {
            curBg = (GameObject)Instantiate(bgList[1]);
            DontDestroyOnLoad(curBg);
        }
        else if(num == 3 || num == 7 || num == 9 || num == 17)
        {
            curBg = (GameObject)Instantiate(bgList[2]);
            DontDestroyOnLoad(curBg);
        }
        else if(num == 4 || num == 12 || num == 8 || num == 18)
        {
            curBg = (GameObject)Instantiate(bgList[3]);
            DontDestroyOnLoad(curBg);
        }
        else
        {
            curBg = (GameObject)Instantiate(bgList[4]);
            DontDestroyOnLoad(curBg);
        }
    }

    /// <summary>
    /// Reads the price from the label on the item's first child and the weapon number from the name
    /// of the item's grandparent, so the shop item hierarchy must keep that shape.
    /// </summary>
    public void TryBuyWeapon(GameObject selectedItem)
    {
        SoundMgr.Instance.StartSound(2, 1f);
        // 선택한 무기의 가격을 읽어들인다
        string prc = selectedItem.transform.GetChild(0).GetComponent<UILabel>().text;
        // \D strips every non-digit, so a label "1,500 G" becomes "1500". A label with no digits
        // leaves an empty string and Int32.Parse throws FormatException, and too many digits throw
        // OverflowException.
        string convert = System.Text.RegularExpressions.Regex.Replace(prc,@"\D", string.Empty);
        int buyPrice = Int32.Parse(convert);
        // A grandparent name that is not a whole number makes Convert.ToInt32 throw
        // FormatException.
        int num = Convert.ToInt32(selectedItem.transform.parent.parent.name);

        // Gold exactly equal to the price is enough, and the purchase leaves 0.
        if(playerData.Gold < buyPrice)
        {
            titleMgr.Instance.GoToLackOfMoney();
        }
        else
        {
            ClickBuyWeapon(num, buyPrice);
        }
    }

    /// <summary>
    /// Makes no gold or ownership check of its own, so every caller has to check first; the number
    /// is appended even if that weapon is already in MyGunList.
    /// </summary>
    public void ClickBuyWeapon(int num, int price)
    {
        playerData.MyGunList.Add(num);
        playerData.Gold -= price;

        // Refreshes the shop list to show the new ownership, then writes the changed profile to
        // disk.
        titleMgr.Instance.SetTheShopList();
        SaveData();
    }

    public void RankingMath()
    {
        // Each ratio is guarded so that a zero denominator gives 0 instead of a division by zero;
        // the result is multiplied by 100 to give a percentage.
        playerData.R_Accuracy = playerData.R_shot == 0 ? 0 : playerData.R_kill / playerData.R_shot * 100d;
        playerData.R_Critical = playerData.R_kill == 0 ? 0 : playerData.R_head / playerData.R_kill * 100d;
    }

    public void SetRandomData()
    {
        // The int overload of Range excludes its upper bound and the range starts at 1, so the
        // entry at index 0 is never picked. With the default list of 0 and 1 the pick is always
        // weapon 1.
        int index = UnityEngine.Random.Range(1, playerData.MyGunList.Count);
        playerData.EqipGun = playerData.MyGunList[index];
        SetAnimationStat();
    }

    public void SetRandom_00()
    {   
        // Reads the flag from the singleton rather than from this; when SetAnimationStat calls
        // this method on the singleton, the two are the same object.
        if(Data.Instance.isRandomOn)
        {
            playerData.EqipGun = 0;
            Data.Instance.SetRandomData();
        }
    }

    public void Exit()
    {
        // Saves before quitting so the current profile is on disk when the app closes.
        SaveData();
        Application.Quit();
    }
}
