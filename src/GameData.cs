/*
 * Central scene controller for a 2D platformer: it owns the object pools, the camera components,
 * the UI panels and the on-screen touch buttons. Awake stores the singleton and the camera
 * components, and Start wires the pools, button handlers and currency text callbacks before
 * anything can spawn or change money. Starting a level runs LoadStartGame or LoadMissionGame into
 * LoadLevel, which despawns everything and then rebuilds the map and mission objects from
 * Resources assets keyed by level number. Coins, gems and stamina live in
 * CreatDataJson.SaveDataInfo; every change here is saved and then pushed to the UI through the
 * On*Changed actions.
 */
using DG.Tweening;
using PathologicalGames;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Com.LuisPedroFonseca.ProCamera2D;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so with more than one instance the last one to
    /// wake wins.
    /// </summary>
    public static GameData Instance;
    [NonSerialized]
    public SpawnPool deco;
    [NonSerialized]
    public SpawnPool duongchay;
    [NonSerialized]
    public SpawnPool enemy;
    [NonSerialized]
    public SpawnPool items;
    [NonSerialized]
    public SpawnPool background;
    [NonSerialized]
    public SpawnPool obstacles;
    [NonSerialized]
    public SpawnPool objects;
    [NonSerialized]
    public SpawnPool effects;
    [NonSerialized]
    public SpawnPool prefaps;
    [NonSerialized]
    public SpawnPool equipment;
    [NonSerialized]
    public ProCamera2DTransitionsFX Camera2DTransitionsFx;
    [NonSerialized]
    public ProCamera2D ProCamera2D;
    [NonSerialized]
    public ProCamera2DNumericBoundaries ProCamera2DNumericBoundaries;
    public Transform CreatDataMission;
    public Transform CreatDuongChay;
    /// <summary>
    /// Prefab lookups keyed by prefab name; InitPools fills them from Resources folders and the
    /// level loaders pass the looked-up prefab to the matching pool's Spawn.
    /// </summary>
    public Dictionary<string, GameObject> ItemDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> BackgroundDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> ObjectDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> EnemyDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> ObstaclesDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> EffectDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> DuongChayDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> DecoDict = new Dictionary<string, GameObject>();

    public DataCamera DataCamera;
    /// <summary>
    /// 1-based level number: SetBoundaries reads ListBoundaries[Level - 1] and ShowWin reads
    /// DescriptDataMission[Level - 1]. Start overwrites the inspector value with the saved
    /// MaxLevel.
    /// </summary>
    public int Level = 1;
    [NonSerialized]public int Dem = 30;
    /// <summary>
    /// Snapshot of the four camera boundaries, taken by SaveCam half a second after LoadLevel and
    /// put back by ReSetBoundaries.
    /// </summary>
    public CameraBoundaries GioiHanMap = new CameraBoundaries();
    public bool BgUnScollBool;
    public bool IsWin;
    public bool IsLose;
    public bool ActiveBtnSell;
    public bool ActiveBtnChange;
    public bool ActiveBtnUnEquip;
    /// <summary>
    /// Set to true by HideEasyTouchBtn and to false by ShowEasyTouchBtn, so it tracks whether the
    /// touch controls are hidden.
    /// </summary>
    public bool HideControllKeyboard;
    public Transform PanelMenuGame;
    public Transform PanelMainMenu;
    public Transform PanelWin;
    public Transform PanelLose2;
    public Transform PanelPause;
    public Transform PanelMapLevel;
    public Transform PanelMissionStart;
    public Transform PanelCharacter;
    public Transform PanelSetting;
    public Transform PanelShopCoin;
    public Transform PanelShopGem;
    public Transform PanelShopStamina;
    public Transform PanelShop;
    public Transform PanelTreasure;
    public Transform PanelInventory;
    public Transform PanelToturial;
    public Transform PanelThoai;
    public Transform PanelAchievement;
    public Transform PanelDaily;
    public Transform PanelEquipInfo;
    public Transform BtnPause;
    public Image AvatarEquipInfo;
    public Image ImageCoolDown1;
    public Image ImageCoolDown2;
    public TextMeshProUGUI TextNameEquipInfo;
    public TextMeshProUGUI TextClassEquipInfo;
    public TextMeshProUGUI TextDesEquipInfo;
    public ETCButton BtnLeft;
    public ETCButton BtnRight;
    public ETCButton BtnJump;
    public ETCButton BtnSkill;
    public ETCButton BtnSPell1;
    public ETCButton BtnSPell2;
    public ETCButton BtnAttack;
    public ETCButton BtnHealing;
    public string TypeSlotEquip;
    public SaveDataInfo SaveDataInfo;
    [NonSerialized]public GameObject PlayerObj;
    public GameObject TextRoundMis4;
    [NonSerialized]public int Sluongturn;
    [NonSerialized]public int turn;
    [NonSerialized]public string Roundtext;
    public bool CheckSwanpBee;
    public Sprite[] SpriteEam;
    public Sprite[] SpriteEat;
    public Sprite[] SpriteEs;
    public Sprite[] SpriteEsp;
    public Sprite[] SpriteSpellInGame;
    public Sprite[] SpriteItem;
    public Sprite PlaceholderEam;
    public Sprite PlaceholderEs;
    public Sprite PlaceholderEat;
    public bool CheckActiveItem;
    public bool Woodenkey1;
    /// <summary>
    /// Per-spell cooldown values, limited to 0..1 in the inspector; SetCoolDownSpell maps equipment
    /// Id 1 to CoolDownSp1, Id 2 to CoolDownSp2, and so on up to Id 11.
    /// </summary>
    [Range(0, 1)] public float CoolDownSp1 = 0.07f;
    [Range(0, 1)] public float CoolDownSp2 = 0.07f;
    [Range(0, 1)] public float CoolDownSp3 = 0.07f;
    [Range(0, 1)] public float CoolDownSp4 = 0.07f;
    [Range(0, 1)] public float CoolDownSp5 = 0.07f;
    [Range(0, 1)] public float CoolDownSp6 = 0.07f;
    [Range(0, 1)] public float CoolDownSp7 = 0.07f;
    [Range(0, 1)] public float CoolDownSp8 = 0.07f;
    [Range(0, 1)] public float CoolDownSp9 = 0.07f;
    [Range(0, 1)] public float CoolDownSp10 = 0.07f;
    [Range(0, 1)] public float CoolDownSp11 = 0.07f;
    /// <summary>
    /// Start subscribes UI text updates in ActionTextUi, so these actions have subscribers once
    /// Start has run; ShowWin invokes OnCoinChanged without a null check and depends on that.
    /// </summary>
    public Action<float> OnCoinChanged;
    public Action<float> OnGemChanged;
    public Action<float> OnStaminaChanged;
    /// <summary>
    /// Time since the stored "saveTime", measured once in AutoUpStamina to grant offline stamina.
    /// </summary>
    public TimeSpan _timeCount;

    public Texture2D[] TexturePlayer;
    /// <summary>
    /// Shared spawn result reused by both level loaders for each entry they process.
    /// </summary>
    private Transform obj;
    /// <summary>
    /// The camera components are fetched here, before Start, because Start adds the player as a
    /// camera target. The three panels are hidden at scene load.
    /// </summary>
    void Awake()
    {
        Instance = this;
        GetProCamera2D();
        HidePanelMenuGame();
        HideMapLevel();
        HideMissionStart();
        Application.targetFrameRate = 300;
    }
    /// <summary>
    /// The order matters: PlayerObj must be found before ChangeSword and ChangeTextureRank read its
    /// PlayerController. ActionTextUi must subscribe before AutoUpStamina invokes OnStaminaChanged.
    /// HideEasyTouchBtn needs PlayerController.Ins to be set already.
    /// </summary>
    void Start()
    {
        PlayerObj = GameObject.FindWithTag(TagAndPrefaps.PlayerTag);
        InitPools();
        RegisterEvent();
        ChangeSword();
        ChangeTextureRank();
        ProCamera2D.CameraTargets.Add(new CameraTarget()
        {
            TargetTransform = PlayerObj.transform
        });
        ActionTextUi();
        Level = CreatDataJson.SaveDataInfo.MaxLevel;
        HideEasyTouchBtn();
        AutoUpStamina();
    }

    /// <summary>
    /// Applies the stored per-level camera limits. For example, Level 3 reads
    /// DataCamera.ListBoundaries[2], so Level 0 or a value above the list length throws.
    /// </summary>
    public void SetBoundaries()
    {
        var index = Level - 1;
        ProCamera2DNumericBoundaries.BottomBoundary = this.DataCamera.ListBoundaries[index].Bot;
        ProCamera2DNumericBoundaries.LeftBoundary = this.DataCamera.ListBoundaries[index].Left;
        ProCamera2DNumericBoundaries.RightBoundary = this.DataCamera.ListBoundaries[index].Right;
        ProCamera2DNumericBoundaries.TopBoundary = this.DataCamera.ListBoundaries[index].Top;
    }

    /// <summary>
    /// Uses += subscriptions, so a second call would update each text twice. Stamina only goes to
    /// three panels, because the shop panel shows coin and gem only.
    /// </summary>
    void ActionTextUi()
    {
        OnCoinChanged += (current) =>
        {
            PanelMainMenu.GetComponent<MainMenuControl>()._textCoin.text = current.ToString();
            PanelCharacter.GetComponent<PanelCharacterControl>()._textCoin.text = current.ToString();
            PanelMapLevel.GetComponent<PanelMaplvControl>()._textCoin.text = current.ToString();
            PanelShop.GetComponent<PanelShopNew>().TxtCoin.text = current.ToString();
        };
        OnGemChanged += (current) =>
        {
            PanelMainMenu.GetComponent<MainMenuControl>()._textGem.text = current.ToString();
            PanelCharacter.GetComponent<PanelCharacterControl>()._textGem.text = current.ToString();
            PanelMapLevel.GetComponent<PanelMaplvControl>()._textGem.text = current.ToString();
            PanelShop.GetComponent<PanelShopNew>().TxtGem.text = current.ToString();
        };
        OnStaminaChanged += (current) =>
        {
            PanelMainMenu.GetComponent<MainMenuControl>()._textStamina.text = current.ToString();
            PanelCharacter.GetComponent<PanelCharacterControl>()._textStamina.text = current.ToString();
            PanelMapLevel.GetComponent<PanelMaplvControl>()._textStamina.text = current.ToString();
        };
    }

    /// <summary>
    /// Every component is read from Camera.main, so the main camera must carry ProCamera2D, its
    /// transitions and its numeric-boundaries extensions.
    /// </summary>
    void GetProCamera2D() 
    {
        Camera2DTransitionsFx = Camera.main.GetComponent<ProCamera2DTransitionsFX>();
        ProCamera2DNumericBoundaries = Camera.main.GetComponent<ProCamera2DNumericBoundaries>();
        ProCamera2D = Camera.main.GetComponent<ProCamera2D>();
    }
    /// <summary>
    /// Restores the limits captured by SaveCam. If SaveCam has not run yet, it applies the default
    /// zeros of a new CameraBoundaries.
    /// </summary>
    public void ReSetBoundaries()
    {
        SetBoundaries(GioiHanMap.UseBottom, GioiHanMap.UseLeft, GioiHanMap.UseRight, GioiHanMap.UseTop);
    }
    public void SetBoundaries(float bot, float left, float right, float top)
    {
        ProCamera2DNumericBoundaries.BottomBoundary = bot;
        ProCamera2DNumericBoundaries.LeftBoundary = left;
        ProCamera2DNumericBoundaries.RightBoundary = right;
        ProCamera2DNumericBoundaries.TopBoundary = top;
    }
    /// <summary>
    /// Left, Right, Attack, Skill, both spell buttons and Healing are cleared before new listeners
    /// are added, so calling this again leaves a single handler on those events. Each handler reads
    /// PlayerController.Ins at press time, not when it is registered.
    /// </summary>
    public void RegisterEvent()
    {
        BtnLeft.onDown.RemoveAllListeners();
        BtnLeft.onUp.RemoveAllListeners();
        BtnRight.onDown.RemoveAllListeners();
        BtnRight.onUp.RemoveAllListeners();
        BtnAttack.onDown.RemoveAllListeners();
        BtnJump.onPressed.RemoveAllListeners();
        BtnJump.onUp.RemoveAllListeners();
        BtnSkill.onDown.RemoveAllListeners();
        BtnSPell1.onDown.RemoveAllListeners();
        BtnSPell2.onDown.RemoveAllListeners();
        BtnHealing.onDown.RemoveAllListeners();
        BtnLeft.onDown.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Left_Press();
        });
        BtnLeft.onUp.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Left_Up();
        });
        BtnRight.onDown.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Right_Press();
        });
        BtnRight.onUp.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Right_Up();
        });
        BtnJump.onDown.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Jump_press();
        });
        BtnAttack.onDown.AddListener(() =>
        {
            PlayerController.Ins.Button_Attack_Press();
        });
        BtnSkill.onDown.AddListener(() =>
        {
            PlayerController.Ins.Button_Skill_Press(this.BtnSkill.transform);
        });
        BtnSPell1.onDown.AddListener(() =>
        {
            PlayerController.Ins.Button_SPell_Press(this.BtnSPell1.transform);
        });
        BtnSPell2.onDown.AddListener(() =>
        {
            PlayerController.Ins.Button_SPell2_Press(this.BtnSPell2.transform);
        });
        BtnHealing.onDown.AddListener(() =>
        {
            PlayerController.Ins.BtnHealing();
        });
    }
    /// <summary>
    /// Writes the saved health-item count into the healing button's first child, which must hold a
    /// TextMeshProUGUI.
    /// </summary>
    public void SetBtnHealing()
    {
        BtnHealing.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = CreatDataJson.SaveDataInfo.SlgItemHealth.ToString();
    }
    /// <summary>
    /// Turns off every sword model and sword particle, in game and in the menu, then turns on only
    /// the equipped one. A sword with Id n shows swords[n] but particles[n - 1], so the particle
    /// arrays are offset by one from the sword arrays. For example, Id 2 enables swords[2] and
    /// particles[1]. With nothing equipped, only slot 0 of the swords is shown and no particle is
    /// shown.
    /// </summary>
    public void ChangeSword()
    {
        GameObject[] swords = PlayerObj.GetComponent<PlayerController>().Sword;
        foreach (GameObject item in swords)
        {
            item.SetActive(false);
        }
        GameObject[] swordsUi = PanelMainMenu.GetComponent<MainMenuControl>().SwordUI;
        foreach (GameObject item in swordsUi)
        {
            item.SetActive(false);
        }
        GameObject[] particlesUi = PanelMainMenu.GetComponent<MainMenuControl>().ParticleSwordUI;
        foreach (GameObject item in particlesUi)
        {
            item.SetActive(false);
        }
        GameObject[] particles = PlayerObj.GetComponent<PlayerController>().ParticleSword;
        foreach (GameObject item in particles)
        {
            item.SetActive(false);
        }
        if (CreatDataJson.ChangeSword != null)
        {
            swords[CreatDataJson.ChangeSword.Id].SetActive(true);
            swordsUi[CreatDataJson.ChangeSword.Id].SetActive(true);
            particles[CreatDataJson.ChangeSword.Id - 1].SetActive(true);
            particlesUi[CreatDataJson.ChangeSword.Id - 1].SetActive(true);
        }
        else
        {
            swords[0].SetActive(true);
            swordsUi[0].SetActive(true);
        }
    }
    /// <summary>
    /// Ranks 1 and 2 share rank mesh 0, and ranks 3 and 4 share mesh 1. Each of ranks 1 to 4 also
    /// sets its own outline texture, TexturePlayer[rank - 1]. For example, rank 3 shows mesh 1 with
    /// TexturePlayer[2]. A rank of 0 or below gets mesh 0 and a rank of 5 or above gets mesh 1, and
    /// in both cases the texture is left unchanged.
    /// </summary>
    public void ChangeTextureRank()
    {
        GameObject[] rankMeshes = PlayerObj.GetComponent<PlayerController>().RankMesh;
        foreach (var item in rankMeshes)
        {
            item.SetActive(false);
        }
        GameObject[] rankMeshesUi = PanelMainMenu.GetComponent<MainMenuControl>().RankMeshUI;
        foreach (var item in rankMeshesUi)
        {
            item.SetActive(false);
        }
        var rank = CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Rank;
        if (rank <= 2)
        {
            rankMeshes[0].SetActive(true);
            rankMeshesUi[0].SetActive(true);
            if (rank == 1)
            {
                PlayerController.Ins.OutlineObj.SetTexture("_Texture", TexturePlayer[0]);

            } else if (rank == 2)
            {
                PlayerController.Ins.OutlineObj.SetTexture("_Texture", TexturePlayer[1]);
            }
        } 
        else
        {
            rankMeshes[1].SetActive(true);
            rankMeshesUi[1].SetActive(true);
            if (rank == 3)
            {
                PlayerController.Ins.OutlineObj.SetTexture("_Texture", TexturePlayer[2]);
            }
            else if (rank == 4)
            {
                PlayerController.Ins.OutlineObj.SetTexture("_Texture", TexturePlayer[3]);
            }
        }
    }
    
    /// <summary>
    /// Only six pools get a name lookup dictionary. Items, effects, prefaps and equipment are
    /// fetched as pools only, and LoadLevel spawns nothing from them. Every pool name must already
    /// be registered in PoolManager.Pools, or the indexer throws.
    /// </summary>
    private void InitPools()
    {
        InitDict("deco", ref DecoDict);
        InitDict("duongchay", ref DuongChayDict);
        InitDict("background", ref BackgroundDict);
        InitDict("enemy", ref EnemyDict);
        InitDict("obstacles", ref ObstaclesDict);
        InitDict("objects", ref ObjectDict);
        deco = PoolManager.Pools["deco"];
        duongchay = PoolManager.Pools["duongchay"];
        enemy = PoolManager.Pools["enemy"];
        items = PoolManager.Pools["items"];
        objects = PoolManager.Pools["objects"];
        obstacles = PoolManager.Pools["obstacles"];
        effects = PoolManager.Pools["effects"];
        background = PoolManager.Pools["background"];
        prefaps = PoolManager.Pools["prefaps"];
        equipment = PoolManager.Pools["equipment"];
    }

    /// <summary>
    /// Dictionary.Add throws if two prefabs in the same Resources folder share a name. An empty or
    /// missing folder leaves the dictionary empty.
    /// </summary>
    private void InitDict(string folderName, ref Dictionary<string, GameObject> dict)
    {
        var arr = Resources.LoadAll<GameObject>(folderName);
        foreach (var item in arr)
        {
            dict.Add(item.name, item);
        }
    }

    /// <summary>
    /// Equipped spells take their button and cooldown sprite from SpriteEsp at the equipment Id and
    /// get a cooldown delay. An empty slot shows the SpriteSpellInGame placeholder (index 0 for
    /// spell 1, index 1 for spell 2) and turns the button's activated flag off.
    /// </summary>
    public void ShowEasyTouchBtn()
    {
        HideControllKeyboard = false;
        BtnLeft.gameObject.SetActive(true);
        BtnRight.gameObject.SetActive(true);
        BtnJump.gameObject.SetActive(true);
        BtnAttack.gameObject.SetActive(true);
        BtnSkill.gameObject.SetActive(true);
        BtnSPell1.gameObject.SetActive(true);
        BtnSPell2.gameObject.SetActive(true);
        BtnHealing.gameObject.SetActive(true);
        if (CreatDataJson.ChangeSpell1 != null)
        {
            BtnSPell1.normalSprite = SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            BtnSPell1.pressedSprite = SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            BtnSPell1.GetComponent<Image>().sprite = SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            ImageCoolDown1.sprite = SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            BtnSPell1.activated = true;
            SetCoolDownSpell(CreatDataJson.ChangeSpell1, BtnSPell1.GetComponent<CoolDownControll>());
        }
        else
        {
            BtnSPell1.normalSprite = SpriteSpellInGame[0];
            BtnSPell1.pressedSprite = SpriteSpellInGame[0];
            BtnSPell1.GetComponent<Image>().sprite = SpriteSpellInGame[0];
            ImageCoolDown1.sprite = SpriteSpellInGame[0];
            BtnSPell1.activated = false;
        }
        if (CreatDataJson.ChangeSpell2 != null)
        {
            BtnSPell2.normalSprite = SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            BtnSPell2.pressedSprite = SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            BtnSPell2.GetComponent<Image>().sprite = SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            ImageCoolDown2.sprite = SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            BtnSPell2.activated = true;
            SetCoolDownSpell(CreatDataJson.ChangeSpell2, BtnSPell2.GetComponent<CoolDownControll>());
        }
        else
        {
            BtnSPell2.normalSprite = SpriteSpellInGame[1];
            BtnSPell2.pressedSprite = SpriteSpellInGame[1];
            BtnSPell2.GetComponent<Image>().sprite = SpriteSpellInGame[1];
            ImageCoolDown2.sprite = SpriteSpellInGame[1];
            BtnSPell2.activated = false;
        }
    }
    /// <summary>
    /// Ids outside 1..11 match no case, so the delay stays 0.
    /// </summary>
    void SetCoolDownSpell(Equipments eq, CoolDownControll Cool)
    {
        var value = 0f;
        switch (eq.Id)
        {
            case 1:
                value = CoolDownSp1;
                break;
            case 2:
                value = CoolDownSp2;
                break;
            case 3:
                value = CoolDownSp3;
                break;
            case 4:
                value = CoolDownSp4;
                break;
            case 5:
                value = CoolDownSp5;
                break;
            case 6:
                value = CoolDownSp6;
                break;
            case 7:
                value = CoolDownSp7;
                break;
            case 8:
                value = CoolDownSp8;
                break;
            case 9:
                value = CoolDownSp9;
                break;
            case 10:
                value = CoolDownSp10;
                break;
            case 11:
                value = CoolDownSp11;
                break;
        }
        Cool.Delay = value;
    }
    /// <summary>
    /// The left and right releases are sent before the buttons are disabled, so a direction held at
    /// that moment does not stay pressed once its button is gone.
    /// </summary>
    public void HideEasyTouchBtn()
    {
        HideControllKeyboard = true;
        PlayerController.Ins.PlayerMovement.Button_Left_Up();
        PlayerController.Ins.PlayerMovement.Button_Right_Up();
        BtnLeft.gameObject.SetActive(false);
        BtnRight.gameObject.SetActive(false);
        BtnJump.gameObject.SetActive(false);
        BtnAttack.gameObject.SetActive(false);
        BtnSkill.gameObject.SetActive(false);
        BtnSPell1.gameObject.SetActive(false);
        BtnSPell2.gameObject.SetActive(false);
        BtnHealing.gameObject.SetActive(false);
    }
        public void ShowMissionStart()
    {
        PanelMissionStart.gameObject.SetActive(true);
    }
    public void HideMissionStart()
    {
        PanelMissionStart.gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns early if the player has already lost, so a win cannot override a loss in the same
    /// level. The coin text is written before the bonus is added. For example, with 500 coins and a
    /// 200 bonus, the panel shows "Coin: 500" and the save then holds 700.
    /// </summary>
    public void ShowWin()
    {
        if (IsLose)
        {
            return;
        }
        PanelWin.gameObject.SetActive(true);
        
        var bonus = CreatDataJson.DescriptDataMission[Level - 1].BonusCoin;
        PanelWin.GetComponent<PanelWinControl>().TextCoinBonusWin.text = "Bonus: " + bonus;
        PanelWin.GetComponent<PanelWinControl>().TextCoinWin.text = "Coin: " + CreatDataJson.SaveDataInfo.Coin;
        CreatDataJson.SaveDataInfo.Coin += bonus;
        //Achievement
        CreatDataJson.SaveAchievement.CollectCoin += bonus;
        CreatDataJson.SaveSetAchievement();
        CreatDataJson.SaveSetDataInfo();
        OnCoinChanged(CreatDataJson.SaveDataInfo.Coin);
    }
    /// <summary>
    /// Mirrors ShowWin: once IsWin is set, a later loss does not show the lose panel.
    /// </summary>
    public void ShowLose()
    {
        if (IsWin)
        {
            return;
        }
        PanelLose2.gameObject.SetActive(true);
    }
    /// <summary>
    /// Time is frozen immediately, but the pause panel only appears when the full-screen ad call
    /// runs its callback. HidePause is what sets timeScale back to 1.
    /// </summary>
    public void ShowPause()
    {
        API.ShowFull(() =>
        {
            PanelPause.gameObject.SetActive(true);
        });
        Time.timeScale = 0;
    }
    public void HideWin()
    {
        PanelWin.gameObject.SetActive(false);
    }
    public void HideLose()
    {
        PanelLose2.gameObject.SetActive(false);
    }
    public void HidePause()
    {
        Time.timeScale = 1;
        PanelPause.gameObject.SetActive(false);
    }
    public void ShowMainMenu()
    {
        PanelMainMenu.gameObject.SetActive(true);
    }
    public void HideMainMenu()
    {
        PanelMainMenu.gameObject.SetActive(false);
    }
    public void ShowToturial()
    {
        PanelToturial.gameObject.SetActive(true);
    }
    public void HideToturial()
    {
        PanelToturial.gameObject.SetActive(false);
    }
    public void ShowPanelThoai()
    {
        PanelThoai.gameObject.SetActive(true);
    }
    public void HidePanelThoai()
    {
        PanelThoai.gameObject.SetActive(false);
    }
    public void ShowMapLevel()
    {
        PanelMapLevel.gameObject.SetActive(true);
    }
    public void HideMapLevel()
    {
        PanelMapLevel.gameObject.SetActive(false);
    }
    public void ShowPanelMenuGame()
    {
        PanelMenuGame.gameObject.SetActive(true);
    }
    public void HidePanelMenuGame()
    {
        PanelMenuGame.gameObject.SetActive(false);
    }
    public void ShowPanelSettings()
    {
        PanelSetting.gameObject.SetActive(true);
    }
    public void HidePanelSettings()
    {
        PanelSetting.gameObject.SetActive(false);
    }
    public void ShowPanelCharacter()
    {
        PanelCharacter.gameObject.SetActive(true);
    }
    public void HidePanelCharacter()
    {
        PanelCharacter.gameObject.SetActive(false);
    }
    public void ShowPanelShopCoin()
    {
        PanelShopCoin.gameObject.SetActive(true);
    }
    public void HidePanelShopCoin()
    {
        PanelShopCoin.gameObject.SetActive(false);
    }
    public void ShowPanelShopGem()
    {
        PanelShopGem.gameObject.SetActive(true);
    }
    public void HidePanelShopGem()
    {
        PanelShopGem.gameObject.SetActive(false);
    }
    public void ShowPanelShopStamina()
    {
        PanelShopStamina.gameObject.SetActive(true);
    }
    public void HidePanelShopStamina()
    {
        PanelShopStamina.gameObject.SetActive(false);
    }
    public void ShowPanelShop()
    {
        PanelShop.gameObject.SetActive(true);
    }
    public void HidePanelShop()
    {
        PanelShop.gameObject.SetActive(false);
    }
    public void HidePanelTreasure()
    {
        PanelTreasure.gameObject.SetActive(false);
    }
    public void ShowPanelTreasure()
    {
        PanelTreasure.gameObject.SetActive(true);
    }
    public void HidePanelInventory()
    {
        PanelInventory.gameObject.SetActive(false);
    }
    public void ShowPanelInventory()
    {
        PanelInventory.gameObject.SetActive(true);
    }
    public void HidePanelEquipInfo()
    {
        PanelEquipInfo.gameObject.SetActive(false);
    }
    public void ShowPanelAchievement()
    {
        PanelAchievement.gameObject.SetActive(true);
    }
    public void HidePanelAchievement()
    {
        PanelAchievement.gameObject.SetActive(false);
    }
    public void ShowPanelDaily()
    {
        PanelDaily.gameObject.SetActive(true);
    }
    public void HidePanelDaily()
    {
        PanelDaily.gameObject.SetActive(false);
    }
    public void ShowPanelEquipInfo(int index, Sprite sprite, string textNameEquip, string textClassEquip, string textDesEquip)
    {
        PanelEquipInfo.gameObject.SetActive(true);
        PanelEquipInfo.GetComponent<PanelEquipInfoControl>().SetButton();
        PanelEquipInfo.GetComponent<PanelEquipInfoControl>().Index = index;
        AvatarEquipInfo.sprite = sprite;
        TextNameEquipInfo.text = textNameEquip;
        TextClassEquipInfo.text = textClassEquip;
        TextDesEquipInfo.text = textDesEquip;
    }
    /// <summary>
    /// HidePause also resets timeScale to 1, so leaving from the pause screen unfreezes time. All
    /// spawned level content is despawned and the player is deactivated before the menu takes over.
    /// </summary>
    public void BtnHome()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        HideWin();
        HideLose();
        HidePause();
        ShowMainMenu();
        PlayerObj.SetActive(false);
        TextRoundMis4.SetActive(false);
        RemoveAll();
        HideEasyTouchBtn();
        HidePanelMenuGame();
    }
    /// <summary>
    /// Costs 6 stamina, saved right away. It then reloads whatever Level currently holds, because
    /// this method does not change Level. With less than 6 stamina, the stamina shop opens and no
    /// level is loaded.
    /// </summary>
    public void BtnNextLevel()
    {
        if (CreatDataJson.SaveDataInfo.Stamina >= 6)
        {
            // The 6 stamina spent is counted as used for the daily stamina quests.
            CreatDataJson.SaveDataInfo.Stamina -= 6;
            CreatDataJson.SaveSetDataInfo();
            OnStaminaChanged?.Invoke(CreatDataJson.SaveDataInfo.Stamina);
            //Achievement
            CreatDataJson.SaveAchievement.UseStamina += 6;
            CreatDataJson.SaveSetAchievement();

            SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
            HideWin();
            StartCoroutine(LoadMissionGame());
        }
        else
        {
            PanelMainMenu.GetComponent<MainMenuControl>().BtnShopStamina();
        }
    }
    /// <summary>
    /// Same stamina rule as BtnNextLevel. It also closes the lose and pause panels, and HidePause
    /// restores timeScale before the reload coroutine starts.
    /// </summary>
    public void BtnRestart()
    {
        if (CreatDataJson.SaveDataInfo.Stamina >= 6)
        {
            CreatDataJson.SaveDataInfo.Stamina -= 6;
            CreatDataJson.SaveSetDataInfo();
            OnStaminaChanged?.Invoke(CreatDataJson.SaveDataInfo.Stamina);
            //Achievement
            CreatDataJson.SaveAchievement.UseStamina += 6;
            CreatDataJson.SaveSetAchievement();

            SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
            HideWin();
            HideLose();
            HidePause();
            StartCoroutine(LoadMissionGame());
        }
        else
        {
            PanelMainMenu.GetComponent<MainMenuControl>().BtnShopStamina();
        }
    }
    public void BtnLoginFaceBook()
    {
        FacebookController.LoginFacebook(LoginSuccess);
    }

    /// <summary>
    /// Runs as the success callback passed to the Facebook login. It sets the settings-panel avatar
    /// and then shares an app link.
    /// </summary>
    void LoginSuccess()
    {
        PanelSetting.GetComponent<PanelSettingsControl>().Avatar.sprite = FacebookController.GetAvatarSprite();
        FacebookController.ShareAppLink("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }
    /// <summary>
    /// Continue only hides the panel and delegates the revival to PlayerController. It is reached
    /// after paying 1000 coins in CoinContinue or after a rewarded video in AdsContinue.
    /// </summary>
    public void Continue()
    {
        HideLose();
        PlayerController.Ins.Continue();
    }
    public void CoinContinue()
    {
        // Below 1000 coins, the coin shop opens and the player is not revived.
        if (CreatDataJson.SaveDataInfo.Coin >= 1000)
        {
            CreatDataJson.SaveDataInfo.Coin -= 1000;
            CreatDataJson.SaveSetDataInfo();
            OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);
            Continue();
        }
        else
        {
            PanelMainMenu.GetComponent<MainMenuControl>().BtnShopCoin();
        }
    }
    public void AdsContinue()
    {
        // If no video is available, nothing happens and the lose panel stays open.
        if (API.CheckHasVideo())
        {
            API.ShowVideo(() =>
            {
                Continue();
            });
        }
    }
    public void BtnPlay()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        HideMainMenu();
        HideMissionStart();
        HideMapLevel();
        LoadStartGame();
        BtnPause.gameObject.SetActive(true);
    }
    /// <summary>
    /// Unlike LoadMissionGame, this loads immediately with no delay or camera smoothing change.
    /// turn is reset to 0 before each load.
    /// </summary>
    public void LoadStartGame()
    {
        Camera2DTransitionsFx.TransitionExit();
        ShowPanelMenuGame();
        PlayerController.Ins.transform.position = Vector3.zero;
        PlayerController.Ins.ResetPlayer();
        turn = 0;
        LoadLevel(Level);
    }
    /// <summary>
    /// Horizontal follow smoothing is set to 0 during the half-second wait, so the camera does not
    /// ease across the map when the player jumps back to the origin. It is set to 0.1 again before
    /// the level loads.
    /// </summary>
    public IEnumerator LoadMissionGame()
    {
        Camera2DTransitionsFx.TransitionExit();
        ProCamera2D.HorizontalFollowSmoothness = 0f;
        yield return new WaitForSeconds(.5f);
        PlayerObj.transform.position = Vector3.zero;
        PlayerController.Ins.ResetPlayer();
        ProCamera2D.HorizontalFollowSmoothness = .1f;
        turn = 0;
        LoadLevel(Level);
    }
    /// <summary>
    /// Level 10 and below plays the wind-chimes background track, and higher levels play the other
    /// one. The layout comes from the Resources asset named "LV" plus the level, for example "LV3".
    /// An empty Type spawns from the duongchay pool, "deco" and "tiencanh" spawn from deco, and
    /// "bg" and "scollbg" spawn from background. A missing asset or an unknown prefab name throws.
    /// </summary>
    public virtual void LoadLevelWithScriptableObject(int level)
    {
        if(level <= 10)
        {
            SoundController.Instance.PlayBg(SoundController.Instance.Sound.map_background_wind_chimes);
        } 
        else
        {
            SoundController.Instance.PlayBg(SoundController.Instance.Sound.map_hang_dong);
        }
        var list = Resources.Load<ObjectBaseInfor>("LV" + level).Infors;
        foreach (var item in list)
        {
            if (item.Type == string.Empty)
            {
                obj = duongchay.Spawn(DuongChayDict[item.Name]);
            }
            else if (item.Type == "deco" || item.Type == "tiencanh")
            {
                obj = deco.Spawn(DecoDict[item.Name]);
            }
            else if (item.Type == "bg" || item.Type == "scollbg")
            {
                obj = background.Spawn(BackgroundDict[item.Name]);
            }
            obj.transform.SetParent(CreatDuongChay);
            obj.GetComponent<ObjectBase>().SetInforWithScriptableObject(item);
        }
    }

    /// <summary>
    /// obj is cleared for each entry, so a Type other than empty, "obj" or "obs" spawns nothing and
    /// is skipped. Mission objects come from the "Data" plus level asset (for example "Data3") and
    /// are parented under CreatDataMission. Each spawned prefab must carry an ItemBase component.
    /// </summary>
    public virtual void LoadDataWithScriptableObject(int level) 
    {
        var list = Resources.Load<ObjectDataInfor>("Data" + level).Infors;
        foreach (var item in list)
        {
            obj = null;
            if (item.Type == string.Empty)
            {
                obj = enemy.Spawn(EnemyDict[item.Name]);
            }
            else if (item.Type == "obj")
            {
                obj = objects.Spawn(ObjectDict[item.Name]);
            }
            else if (item.Type == "obs")
            {
                obj = obstacles.Spawn(ObstaclesDict[item.Name]);
            }
            if (obj != null)
            {
                obj.transform.SetParent(CreatDataMission);
                obj.GetComponent<ItemBase>().SetInforWithScriptableObject(item);
            }
        }
    }
    /// <summary>
    /// The order matters: the win and lose flags are cleared and all pools are despawned before
    /// anything spawns, so objects from the previous level never mix with the new one. Map pieces
    /// are spawned before mission data. Both loaders read the Level field.
    /// </summary>
    public void LoadLevel(int level)
    {
        Camera2DTransitionsFx.TransitionEnter();
        ProCamera2D.FollowHorizontal = true;
        IsWin = false;
        IsLose = false;
        TextRoundMis4.SetActive(false);
        RemoveAll();
        SetBtnHealing();
        ShowEasyTouchBtn();
        PlayerObj.SetActive(true);
        Woodenkey1 = false;
        LoadLevelWithScriptableObject(Level);
        LoadDataWithScriptableObject(Level);
        StartCoroutine(SaveCam());
    }
    /// <summary>
    /// Waits half a second after the load, then records the camera's current numeric boundaries
    /// into GioiHanMap for ReSetBoundaries to restore later.
    /// </summary>
    IEnumerator SaveCam()
    {
        yield return new WaitForSeconds(.5f);
        GioiHanMap.UseBottom = ProCamera2DNumericBoundaries.BottomBoundary;
        GioiHanMap.UseTop = ProCamera2DNumericBoundaries.TopBoundary;
        GioiHanMap.UseLeft = ProCamera2DNumericBoundaries.LeftBoundary;
        GioiHanMap.UseRight = ProCamera2DNumericBoundaries.RightBoundary;
    }
    /// <summary>
    /// Eight pools are despawned; prefaps and equipment are not cleared here.
    /// </summary>
    public void RemoveAll()
    {
        enemy.DespawnAll();
        items.DespawnAll();
        background.DespawnAll();
        objects.DespawnAll();
        obstacles.DespawnAll();
        deco.DespawnAll();
        duongchay.DespawnAll();
        effects.DespawnAll();
    }
    /// <summary>
    /// Serializable, so the snapshot shows in the inspector through GioiHanMap.
    /// </summary>
    [Serializable]
    public class CameraBoundaries
    {
        public float UseTop;
        public float UseBottom;
        public float UseLeft;
        public float UseRight;
    }

    /// <summary>
    /// Offline regeneration gives one stamina per whole minute since the saved time, capped at 120.
    /// For example, with 100 stamina and 50.7 minutes away, 50 is added and the total is capped to
    /// 120. After that, InvokeRepeating adds one stamina every 300 seconds, with the first tick 300
    /// seconds after this call.
    /// </summary>
    public void AutoUpStamina()
    {
        _timeCount = DateTime.Now - GetTimeSaved();
        if (CreatDataJson.SaveDataInfo.Stamina < 120)
        {
            CreatDataJson.SaveDataInfo.Stamina += (int)(_timeCount.TotalMinutes);
            if (CreatDataJson.SaveDataInfo.Stamina >= 120)
            {
                CreatDataJson.SaveDataInfo.Stamina = 120;
            }
            CreatDataJson.SaveSetDataInfo();
            OnStaminaChanged?.Invoke(CreatDataJson.SaveDataInfo.Stamina);
        }
        InvokeRepeating("Invoke5s", 300, 300);
    }

    /// <summary>
    /// Stops at the 120 cap. Each increment is saved and pushed to the stamina texts.
    /// </summary>
    void Invoke5s()
    {
        if (CreatDataJson.SaveDataInfo.Stamina >= 120)
        {
            return;
        }
        CreatDataJson.SaveDataInfo.Stamina += 1;
        CreatDataJson.SaveSetDataInfo();
        OnStaminaChanged?.Invoke(CreatDataJson.SaveDataInfo.Stamina);
    }

    /// <summary>
    /// Writes the current time with DateTime.ToString so that AutoUpStamina can measure elapsed
    /// time on the next start.
    /// </summary>
    private void OnDisable()
    {
        PlayerPrefs.SetString("saveTime", DateTime.Now.ToString());
    }
    /// <summary>
    /// With no stored value, it returns the current time, so elapsed time is zero and no offline
    /// stamina is granted. The string is parsed with DateTime.Parse, which uses the same
    /// current-culture format that OnDisable writes with.
    /// </summary>
    public DateTime GetTimeSaved()
    {
        var timeSave = PlayerPrefs.GetString("saveTime");
        if (timeSave == string.Empty)
        {
            timeSave = DateTime.Now.ToString();
        }
        return DateTime.Parse(timeSave);
    }
}
