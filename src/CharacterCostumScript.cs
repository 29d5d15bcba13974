/*
 * Builds a dressed character model through CharacterGenerator and keeps its equipment, rod effect,
 * animation and camera anchors in step. NewCharacterGenerate, run as a coroutine, turns part item
 * codes into a category-to-object-name map, loads the add-info prefab, generates and parents the
 * model, attaches the rod effect and starts a base animation. The Change methods later record
 * codes in _partsList, push new element names to the generator and clear usingLatestConfig. Update
 * then rebuilds the model in place, keeps its local transform, and may play a one-shot part
 * animation before returning to the last basic loop.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterCostumScript : MonoBehaviour, IF_CameraMove
{
    //共用部分
    private const string STR_RODBASE = "Rod00";
    const string ANI_BASE = "base";

    public const string ANI_RODBASE = "stand_rod";

    /// <summary>
    /// Child path from the model root down to the rod tip; RodEndPoint searches for it under the
    /// generated character.
    /// </summary>
    private const string STR_RODEND = "Rod00/Rod01/Rod02/Rod03/Rod04/Rod05/Rod06/Rod07/Rod08/Rod09/_RodEndRigd";

    private CharacterGenerator generator;
    private GameObject character;
    /// <summary>
    /// False while the generator holds element changes that are not yet built; Update rebuilds the
    /// model and sets it back to true.
    /// </summary>
    private bool usingLatestConfig;
    /// <summary>
    /// Part animation that Update plays once after the next rebuild; null means no one-shot.
    /// </summary>
    private string nonLoopingAnimationToPlay;





    private Transform _root;
    /// <summary>
    /// Character type of the current model; ChangeElement refuses items whose CharType differs.
    /// </summary>
    byte m_characterType;

    /// <summary>
    /// Optional parent per character type, indexed by type; GetRoot falls back to this component's
    /// transform for missing entries.
    /// </summary>
    public Transform[] _characterRootTrans;



    CharacterAddInfoController m_addInfo;                       //角色資訊

    //#########################
    //#要調整的參數們##########
    //#########################
    string m_lastBasicAnimation;


    /// <summary>竿子位置</summary>
    Transform m_rodBase;
    /// <summary>是否角色已生成</summary>
    bool m_isGenerate;
    ///<summary>裝備竿子狀態</summary>
    bool m_currentRodState;
    ///<summary>當前動畫是否可強制改變</summary>
    bool m_isAniForce;

    /// <summary>是否只作一次</summary>
    bool m_isOnceAniPlay;

    /// <summary>
    /// Cached rod tip, filled by the first successful RodEndPoint lookup.
    /// </summary>
    Transform m_rodEndPoint;
    ///<summary>部件列表</summary>
    int[] _partsList = new int[bodyCategory.Length + equipCategory.Length];

    #region 裝備選項與動畫選項
    /// <summary>
    /// Animation name per body part index, played once after that part changes with forced
    /// animation; top and pants share one name.
    /// </summary>
    public static readonly string[] equipAni = new string[] { "hair", "top_pants", "top_pants", "gloves", "shoes" };
    /// <summary>
    /// Generator categories for body parts; indices 0 to 4 match partsCode, _partsList and
    /// equipAni.
    /// </summary>
    public static readonly string[] bodyCategory = new string[] { "hair", "top", "pants", "gloves", "shoes" };
    /// <summary>
    /// Rod and reel categories; together with the body parts they size _partsList to 5 + 2 = 7
    /// slots, with the rod and reel codes at the eInventPart.Rod and Line_Wheel indices.
    /// </summary>
    public static readonly string[] equipCategory = new string[] { "af1", "ag"};

    public static readonly string[] driveAni = new string[] { "drive", "drive_1" };
    #endregion


    #region 角色魚竿光
    /// <summary>
    /// Effect resource name per rod effect type; the empty entry at 0 matches TYPE_ROD_NONEFFECT,
    /// so valid types run from 0 to 12.
    /// </summary>
    private static readonly string[] ROD_EFFECT = {string.Empty,
                                                   "BambooFX_006",
                                                   "DragonFx_006",
                                                   "DragonFx_001",
                                                   "DragonFx_002",
                                                   "DragonFx_003",
                                                   "DragonFx_004",
                                                   "DragonFx_005",
                                                   "BambooFX_001",
                                                   "BambooFX_002",
                                                   "BambooFX_003",
                                                   "BambooFX_004",
                                                   "BambooFX_005"};
    private const string ROOT_ROD_EFFECT = "Rod00";
    private const int TYPE_ROD_NONEFFECT = 0;

    /// <summary>
    /// The single rod effect instance currently attached, destroyed before any replacement.
    /// </summary>
    private GameObject _rodEffect;
    /// <summary>
    /// 魚竿光效類型
    /// 0:無效果
    /// </summary>
    private int _rodEffectType;
    #endregion

    public GameObject Character
    {
        get
        {
            return character;
        }
    }
    public Transform RodEndPoint
    {
        get
        {
            // The lookup repeats on each access until the path is found; after that the cached
            // transform is returned.
            if (m_rodEndPoint == null)
            {
                GameObject obj = Myutility.FindChildrenByPath(character, STR_RODEND);
                if (obj != null)
                {
                    m_rodEndPoint = obj.transform;
                }
            }
            return m_rodEndPoint;
        }
    }

    #region 角色生成
    /// <summary>
    /// Coroutine that must be started with StartCoroutine. It yields until both the generator class
    /// and this configuration are ready, so the model exists only once m_isGenerate turns true.
    /// partsCode needs entries for every body index plus the rod and reel indices.
    /// </summary>
    public IEnumerator NewCharacterGenerate(byte characterType, int[] partsCode, string aniName = "")
    {
        usingLatestConfig = true;
        m_isGenerate = false;
        m_isOnceAniPlay = false;

        while (!CharacterGenerator.ReadyToUse)
        {
            yield return 0;
        }
        Dictionary<string, string> pEqui = new Dictionary<string, string>(6);
        //設定face
        string category;
        // In this method, face is always added with a null value.
        pEqui.Add("face", null);


        m_characterType = characterType;

        for (int i = bodyCategory.Length - 1; i >= 0; --i)
        {
            category = bodyCategory[i];
            _partsList[i] = partsCode[i];
            // A code of 0 leaves the category mapped to null; other codes are looked up and turned
            // into an object name from the item's two number attributes.
            if (partsCode[i] == 0)
            {
                pEqui.Add(category, null);
            }
            else
            {
                ItemData item = GameMgr.Instance.Database.FindData<ItemData>(partsCode[i]);
                Int16 first = item.GetAttribute(ItemData.eShort.Obj_Firtst);
                Int16 second = item.GetAttribute(ItemData.eShort.Obj_Second);
                pEqui.Add(category, GetObjectName(characterType, category, first, second));
            }
        }
        //魚竿
        _partsList[(int)eInventPart.Rod] = partsCode[(int)eInventPart.Rod];
        if (partsCode[(int)eInventPart.Rod] != 0)
        {
            Int16 first = 0, second = 0;
            // A relic rod whose data is missing falls back to object 1,1 with no effect; a found
            // relic supplies its own effect type, while ordinary rods never carry one.
            if (Define.IsRelicItem(partsCode[(int)eInventPart.Rod]))
            {
                RelicItemData item = GameMgr.Instance.Database.FindData<RelicItemData>(partsCode[(int)eInventPart.Rod]);
                if (item == null)
                {
                    first = 1;
                    second = 1;
                    _rodEffectType = TYPE_ROD_NONEFFECT;
                }
                else
                {
                    first = item.GetAttribute(RelicItemData.eShort.Obj_First);
                    second = item.GetAttribute(RelicItemData.eShort.Obj_Second);
                    _rodEffectType = item.GetAttribute(RelicItemData.eShort.Obj_Effect);
                }
            }
            else
            {
                ItemData item = GameMgr.Instance.Database.FindData<ItemData>(partsCode[(int)eInventPart.Rod]);
                first = item.GetAttribute(ItemData.eShort.Obj_Firtst);
                second = item.GetAttribute(ItemData.eShort.Obj_Second);
                _rodEffectType = TYPE_ROD_NONEFFECT;



            }
            category = equipCategory[0];
            pEqui.Add(category, GetObjectName(characterType, category, first, second));
        }
        else
        {
            // With no rod, the default rod object 1,1 is used and no effect is set.
            category = equipCategory[0];
            _rodEffectType = TYPE_ROD_NONEFFECT;
            pEqui.Add(category, GetObjectName(characterType, category, 1, 1));
        }

        //捲線輪
        _partsList[(int)eInventPart.Line_Wheel] = partsCode[(int)eInventPart.Line_Wheel];
        // A relic rod with a non-zero reel adds no reel entry at all, while a zero reel always
        // maps to the default reel 1,1 whatever the rod.
        if (partsCode[(int)eInventPart.Line_Wheel] != 0)
        {
            if (!Define.IsRelicItem(partsCode[(int)eInventPart.Rod]))
            {
                ItemData item = GameMgr.Instance.Database.FindData<ItemData>(partsCode[(int)eInventPart.Line_Wheel]);
                Int16 first = item.GetAttribute(ItemData.eShort.Obj_Firtst);
                Int16 second = item.GetAttribute(ItemData.eShort.Obj_Second);
                category = equipCategory[1];
                pEqui.Add(category, GetObjectName(characterType, category, first, second));
            }
        }
        else
        {
            category = equipCategory[1];
            pEqui.Add(category, GetObjectName(characterType, category, 1, 1));
        }
        LoadRodConroller();
        // The add-info prefab is loaded before generation, so camera anchors exist while the
        // coroutine waits below.
        LoadCharacterAddInfo(characterType);
        generator = CharacterGenerator.CreateWithEquip(Define.GetCharacterType(characterType), pEqui);
        while (!generator.ConfigReady)
        {
            yield return null;
        }
        // An earlier model is destroyed only after the new configuration is ready, so the old one
        // stays in place during loading.
        if (character != null)
        {
            UnityEngine.Object.Destroy(character);
        }
        character = generator.Generate();
        // The rod base and rod effect are found and attached anew for this model's hierarchy.
        m_rodBase = Myutility.FindChildrenByPath(character, STR_RODBASE).transform;
        SetRodEffect(_rodEffectType);
        // Automatic play is turned off so that only the animation chosen below starts.
        character.animation.playAutomatically = false;
        SetRootTransform((int)characterType);
        // This first build always animates, even off-screen; models rebuilt in Update use
        // renderer-based culling instead.
        character.animation.cullingType = AnimationCullingType.AlwaysAnimate;
        // A named clip that exists plays once; otherwise stand_rod loops. m_isOnceAniPlay stays
        // false here, so Update does not switch to a loop when that named clip ends.
        if (aniName != string.Empty && character.animation[aniName] != null)
        {
            m_lastBasicAnimation = aniName;
            character.animation[m_lastBasicAnimation].wrapMode = WrapMode.Once;
        }
        else
        {
            m_lastBasicAnimation = ANI_RODBASE;
            character.animation[m_lastBasicAnimation].wrapMode = WrapMode.Loop;
        }
        m_isAniForce = false;
        character.animation.Play(m_lastBasicAnimation);

        m_isGenerate = true;
    }

    #endregion

    #region 角色設定
    private void SetRootTransform(int character)
    {
        SetRootTransform(GetRoot(character));
    }
    /// <summary>
    /// Returns the configured parent for this type, or this transform when the array is null, too
    /// short, or holds null at that index; for example, type 3 with a 2-entry array uses this
    /// transform.
    /// </summary>
    private Transform GetRoot(int character)
    {
        if (_characterRootTrans == null)
            return transform;
        if (_characterRootTrans.Length <= character)
            return transform;
        if (_characterRootTrans[character] == null)
            return transform;
        return _characterRootTrans[character];
    }
    /// <summary>
    /// 角色設定父節點和Layer
    /// </summary>
    /// <param name="root">設定父節點</param>
    public void SetRootTransform(Transform root)
    {
        _root = root;

        Myutility.SetTransformByParent(character.transform, _root, true);

        // Only the model's own GameObject takes the parent's layer here.
        character.layer = _root.gameObject.layer;
    }
    #endregion

    /// <summary>
    /// 刪除角色
    /// </summary>
    public void DestroyCharacter()
    {
        UnityEngine.Object.Destroy(character);
        // Clearing m_isGenerate stops Update from touching the destroyed model.
        m_isGenerate = false;
    }
    /// <summary>
    /// 隱藏角色
    /// </summary>
    public void HideCharacter()
    {
        Character.SetActive(false);
    }


    /// <summary>
    /// 取得角色的section資訊
    /// </summary>
    /// <param name="_characterType">角色的種類</param>
    void LoadCharacterAddInfo(int _characterType)
    {
        if (m_addInfo != null)
        {
            // Any previous add-info object is destroyed first, so at most one exists per
            // character.
            Destroy(m_addInfo.gameObject);
            m_addInfo = null;
        }
        // The prefab path is built from m_characterType, while the argument only chooses the
        // parent; the object spawns at this transform and is then reparented.
        GameObject addInfo = (GameObject)Instantiate((Resources.Load("Character_Addinfo/" + Define.GetCharacterType(m_characterType) + "_Addinfo") as GameObject), gameObject.transform.position, gameObject.transform.rotation);
        
        m_addInfo = addInfo.GetComponent<CharacterAddInfoController>();

        Myutility.SetTransformByParent(addInfo.transform, GetRoot(_characterType), true);
    }

    #region 詠唱
    /// <summary>
    /// 魚竿詠唱
    /// </summary>
    /// <param name="backward"></param>
    public void Driving(bool backward)
    {
        // The rod base is moved away before the drive loop starts; driveAni[0] plays forward and
        // driveAni[1] backward.
        ReleaseRod();
        if (!backward)
        {
            PlayBasicAnimation(driveAni[0], true);
        }
        else
        {
            PlayBasicAnimation(driveAni[1], true);
        }
    }
    #endregion

    #region 角色處理

    private void LoadRodConroller()
    {
    }

    /// <summary>
    /// 設定角色動畫:Idle
    /// </summary>
    public void SetBaseAnimation()
    {
    }


    #endregion

    #region 獲取資料
    /// <summary>
    /// Maps an inventory part index to its generator category; indices other than rod and reel must
    /// be body indices 0 to 4.
    /// </summary>
    public static string GetCategoryResourceName(int parts)
    {
        if (parts == (int)eInventPart.Rod)
        {
            return equipCategory[0];
        }
        else if (parts == (int)eInventPart.Line_Wheel)
        {
            return equipCategory[1];
        }
        else
        {
            return bodyCategory[parts];
        }
    }

    /// <summary>
    /// Builds the generator object name with zero-padded numbers. With T standing for
    /// Define.GetCharacterType's result, hair 3,0 gives T_hair-003 and hair 3,12 gives
    /// T_hair-003_012, because a second value of 0 selects the one-number form.
    /// </summary>
    public string GetObjectName(byte characterType, string category, Int16 first, Int16 second)
    {
        if (second == 0)
        {
            return string.Format("{0}_{1}-{2:D3}", Define.GetCharacterType(characterType), category, (int)first);
        }
        else
        {
            return string.Format("{0}_{1}-{2:D3}_{3:D3}", Define.GetCharacterType(characterType), category, (int)first, (int)second);
        }
    }

    #endregion

    void Update()
    {
        if (!m_isGenerate)
        {
            return;
        }
        // Nothing happens while the generator is still preparing a configuration.
        if (!generator.ConfigReady)
        {
            return;
        }

        // With no pending changes, the only work is returning to the last basic loop once a
        // one-shot started by a rebuild has finished.
        if (usingLatestConfig)
        {
            if (IsOnecePlay())
            {
                m_isOnceAniPlay = false;
                nonLoopingAnimationToPlay = null;

                character.animation[m_lastBasicAnimation].wrapMode = WrapMode.Loop;
                character.animation.Play(m_lastBasicAnimation);
            }
            return;
        }
        // The flag is set first, so each batch of pending changes triggers one rebuild.
        usingLatestConfig = true;

        //3D部分處理
        Vector3 p_pos = character.transform.localPosition;
        // The local transform is saved because SetRootTransform reparents the model; the values
        // are restored afterwards so placement and rotation survive the rebuild.
        Quaternion p_rot = character.transform.localRotation;
        Vector3 p_scale = character.transform.localScale;

        // Generate receives the current model, and its result becomes the new reference.
        character = generator.Generate(character);
        m_rodBase = Myutility.FindChildrenByPath(character, STR_RODBASE).transform;
        SetRodEffect(_rodEffectType);

        character.animation.playAutomatically = false;

        SetRootTransform((int)m_characterType);
        character.transform.localPosition = p_pos;
        character.transform.localRotation = p_rot;
        character.transform.localScale = p_scale;

        character.animation.cullingType = AnimationCullingType.BasedOnRenderers;

        // A pending part animation stops the current clip, moves the rod base away and plays once;
        // m_isOnceAniPlay lets a later Update loop m_lastBasicAnimation again when it ends.
        if (nonLoopingAnimationToPlay != null)
        {
            character.animation.Stop();
            ReleaseRod();
            character.animation[m_lastBasicAnimation].wrapMode = WrapMode.Once;
            character.animation.Play(nonLoopingAnimationToPlay);

            m_isOnceAniPlay = true;
        }
    }

    bool IsOnecePlay()
    {
        // True only after a rebuild's one-shot has stopped playing.
        return m_isOnceAniPlay && !character.animation.isPlaying;
    }

    public void PlayLastAnimation()
    {
        character.animation[m_lastBasicAnimation].wrapMode = WrapMode.Loop;
        character.animation.Play(m_lastBasicAnimation);
    }
    /// <summary>
    /// Puts the rod base at world position 2000,2000,2000, far from the scene origin.
    /// </summary>
    public void ReleaseRod()
    {
        if (m_rodBase != null)
        {
            m_rodBase.position = new Vector3(2000.0f, 2000.0f, 2000.0f);
        }
    }

    #region 動態更換參數
    /// <summary>
    /// Routes a part change: accessory and strengthen parts go through ChangeElement with a forced
    /// animation, and rod and reel go to their own handlers; other part values are ignored. Parts
    /// sent to ChangeElement index bodyCategory and equipAni, so their values must be below 5.
    /// </summary>
    public void ChangeCharacterPartsItem(int parts, int code)
    {
        switch (parts)
        {
            case (int)eInventPart.Head_Accesory:
            case (int)eInventPart.Body_Accesory:
            case (int)eInventPart.Hand_Accesory:
            case (int)eInventPart.Foot_Accesory:
            case (int)eInventPart.Strengthen:
                {
                    ChangeElement(parts, code, true);
                }
                break;
            case (int)eInventPart.Rod:
                {
                    ChangeRod(code);
                }
                break;
            case (int)eInventPart.Line_Wheel:
                {
                    ChangeReel(code);
                }
                break;
            case (int)eInventPart.Bait:
                {
                    ChangeBait(code);
                }
                break;
        };
    }


    public void ChangeCostumByEquipment()
    {
        SYSMgr_Inventory invent = GameMgr.Instance.Inventory;
        // Every part index below Rod is taken from the inventory without forced animation, then
        // rod and reel; each change only queues work for the next Update rebuild.
        for (int i = 0; i < (int)eInventPart.Rod; i++)
        {
            InventoryItemData item = invent.FindPartsItemByparsIndex(i);
            ChangeElement(i, item.item_code, false);
        }
        int code = invent.FindPartsItemByparsIndex((int)eInventPart.Rod).item_code;
        ChangeRod(code);
        code = invent.FindPartsItemByparsIndex((int)eInventPart.Line_Wheel).item_code;
        ChangeReel(code);
    }

    private void ChangeElement(int parts, int code, bool forceAni)
    {
        // Repeating the current code is ignored, and an item made for another character type
        // returns before anything is recorded.
        if (_partsList[parts] == code)
        {
            return;
        }
        ItemData item = null;


        if (code != 0)
        {
            item = GameMgr.Instance.Database.FindData<ItemData>(code);

            Int16 charctype = item.GetAttribute(ItemData.eShort.CharType);

            if (charctype != m_characterType)
            {
                return;
            }
        }

        _partsList[parts] = code;
        if (item != null)
        {
            Int16 first = item.GetAttribute(ItemData.eShort.Obj_Firtst);
            Int16 second = item.GetAttribute(ItemData.eShort.Obj_Second);
            ChangeElement(parts, first, second, forceAni);
        }
        else
        {
            // Code 0 shows default object 1 in the one-number form.
            ChangeElement(parts, 1, 0, forceAni);
        }
    }

    private void ChangeElement(int part, Int16 first, Int16 second, bool forceAni)
    {
        string ani = equipAni[part];
        string category = bodyCategory[part];
        string newValue = GetObjectName(m_characterType, category, first, second);
        if (category != null)
        {
            // The generator only stores the new element; clearing usingLatestConfig makes Update
            // rebuild. forceAni queues the part's animation as a one-shot, while a non-forced
            // change cancels any queued one.
            generator.ChangeElement(category, newValue);
            usingLatestConfig = false;
            if (!forceAni)
            {
                nonLoopingAnimationToPlay = null;
            }
            else if (character.animation != null && ani != null)
            {
                nonLoopingAnimationToPlay = ani;
            }
        }
    }


    void ChangeRod(int code)
    {
        if (_partsList[(int)eInventPart.Rod] == code)
        {
            return;
        }
        _partsList[(int)eInventPart.Rod] = code;

        if (code != 0)
        {
            Int16 first = 0, second = 0;
            // A relic rod also sets the reel to object 0,0, which GetObjectName writes in the
            // one-number form; an ordinary rod restores the reel from the stored reel code or uses
            // the default 1,1.
            if (Define.IsRelicItem(_partsList[(int)eInventPart.Rod]))
            {
                RelicItemData item = GameMgr.Instance.Database.FindData<RelicItemData>(_partsList[(int)eInventPart.Rod]);
                first = item.GetAttribute(RelicItemData.eShort.Obj_First);
                second = item.GetAttribute(RelicItemData.eShort.Obj_Second);
                // The new effect type is applied only when Update rebuilds the model and calls
                // SetRodEffect.
                _rodEffectType = item.GetAttribute(RelicItemData.eShort.Obj_Effect);
                generator.ChangeElement(equipCategory[1], GetObjectName(m_characterType, equipCategory[1], 0, 0));
            }
            else
            {
                ItemData item = GameMgr.Instance.Database.FindData<ItemData>(code);
                first = item.GetAttribute(ItemData.eShort.Obj_Firtst);
                second = item.GetAttribute(ItemData.eShort.Obj_Second);
                _rodEffectType = TYPE_ROD_NONEFFECT;
                int reelCode = _partsList[(int)eInventPart.Line_Wheel];
                if (reelCode != 0)
                {
                    ItemData reelItem = GameMgr.Instance.Database.FindData<ItemData>(reelCode);
                    generator.ChangeElement(equipCategory[1], GetObjectName(m_characterType, equipCategory[1], reelItem.GetAttribute(ItemData.eShort.Obj_Firtst), reelItem.GetAttribute(ItemData.eShort.Obj_Second)));
                }
                else
                {
                    generator.ChangeElement(equipCategory[1], GetObjectName(m_characterType, equipCategory[1], 1, 1));
                }
            }
            
            string category = equipCategory[0];
            generator.ChangeElement(category, GetObjectName(m_characterType, category, first, second));
            usingLatestConfig = false;
        }
        else
        {
            string category = equipCategory[0];
            _rodEffectType = TYPE_ROD_NONEFFECT;
            generator.ChangeElement(category, GetObjectName(m_characterType, category, 1, 1));
            usingLatestConfig = false;
        }

    }
    void SetRodEffect(int type)
    {
        // Any earlier effect is destroyed first, so only one stays attached.
        if (_rodEffect != null)
        {
            GameObject.Destroy(_rodEffect);
            _rodEffect = null;
        }

        if (type == TYPE_ROD_NONEFFECT)
        {
            return;
        }

        // Loads the effect from the RelicRodEffect bundle by ROD_EFFECT[type] and parents it under
        // Rod00 of the current model.
        GameObject effObj = UnityEngine.Object.Instantiate(AssetBundleMgr.LoadResource("RelicRodEffect", ROD_EFFECT[type])) as GameObject;
        Transform trans = Myutility.FindChildrenByPath(character, ROOT_ROD_EFFECT).transform;
        Myutility.SetTransformByParent(effObj.transform, trans, true);
        _rodEffect = effObj;
    }

    void ChangeReel(int code)
    {
        if (_partsList[(int)eInventPart.Line_Wheel] == code)
        {
            return;
        }
        _partsList[(int)eInventPart.Line_Wheel] = code;
        // With a relic rod the reel code is still recorded, but the default reel 1,1 is shown; a
        // zero code also gives the default.
        if (code != 0 && !Define.IsRelicItem(_partsList[(int)eInventPart.Rod]))
        {
            ItemData item = GameMgr.Instance.Database.FindData<ItemData>(code);
            Int16 first = item.GetAttribute(ItemData.eShort.Obj_Firtst);
            Int16 second = item.GetAttribute(ItemData.eShort.Obj_Second);
            string category = equipCategory[1];
            generator.ChangeElement(category, GetObjectName(m_characterType, category, first, second));
            usingLatestConfig = false;
        }
        else
        {
            string category = equipCategory[1];
            generator.ChangeElement(category, GetObjectName(m_characterType, category, 1, 1));
            usingLatestConfig = false;
        }

    }


    void ChangeBait(int code)
    {

    }

    #endregion

    #region 冰場動作
    /// <summary>
    /// 回傳角色的相機資訊
    /// </summary>
    /// <returns></returns>
    public CharacterAddInfoController CameraWork()
    {
        // Null until LoadCharacterAddInfo has run.
        return m_addInfo;
    }


    /// <summary>
    /// 根據Section設置相機的Position
    /// </summary>
    /// <param name="_camera"></param>
    /// <param name="trans"></param>
    public void SetCameraPosition(Camera _camera, CharacterAddInfoController.eCAMERATRANS trans)
    {
        if (m_addInfo == null)
        {
            return;
        }
        // Copies the chosen anchor's world transform onto the camera at once; without add-info the
        // call does nothing.
        Myutility.SetTransformByWorldTransform(_camera.transform, m_addInfo.GetCameraTrans(trans));
    }


    public void SetCameraPosition(Camera _camera, CharacterAddInfoController.eCAMERATRANS trans, float smooth)
    {
        if (m_addInfo == null)
        {
            return;
        }
        // Cameras with ThirdPersonCamera_Mode move to the anchor over smooth; others jump there
        // instantly.
        ThirdPersonCamera_Mode ctrl = _camera.GetComponent<ThirdPersonCamera_Mode>();
        if (ctrl == null)
        {
            SetCameraPosition(_camera, trans);
            return;
        }
        ctrl.ChangeTarget(m_addInfo.GetCameraTrans(trans), smooth);
    }

    /// <summary>
    /// 根據輸入的3D向量做旋轉
    /// </summary>
    /// <param name="rot"></param>
    public void Rotate(Vector3 rot)
    {
        // rot is a per-second Euler rate in degrees, scaled by unscaled frame time so it keeps
        // turning when timeScale is 0; for example, (0,90,0) gives a quarter turn per real second.
        character.transform.Rotate(rot * UnityEngine.Time.unscaledDeltaTime);
    }

    /// <summary>
    /// 旋轉至初始狀態
    /// </summary>
    public void ResetRotate()
    {
        // Resets only the local rotation, relative to the root set by SetRootTransform.
        character.transform.localRotation = Quaternion.identity;
    }
    #endregion

    public void PlayBasicAnimation(string aniName, bool force)
    {
        // The clip becomes the basic animation that later one-shots return to, and it is always
        // looped.
        m_isAniForce = force;
        m_lastBasicAnimation = aniName;
        AnimationState c_anime = character.animation[aniName];
        c_anime.wrapMode = WrapMode.Loop;
        character.animation.Play(m_lastBasicAnimation);
    }

}
