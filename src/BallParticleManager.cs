/*
 * Loads and holds the ball's skin-dependent visuals: a particle prefab, a tone color, a burning
 * sprite and two smoke particles, which other code reads through getters. Init first fills the
 * skin-name-to-tone table from the CSV skin models, then runs UpdateParticle. UpdateParticle
 * reloads the smoke particles and burning sprite, then picks the current skin's particle and tone.
 * The table must be filled before any selection, or no skin will match. Init is meant to run once,
 * because adding an existing key to the table throws.
 */
using System.Collections.Generic;
using UnityEngine;
using RenveVel;
using DorneTra;

public class BallParticleManager : Singleton<BallParticleManager>
{
    /// <summary>
    /// These four skin names get their own burning sprite; any other name falls through to the
    /// default ball sprite.
    /// </summary>
    const string METEOR_BALL = "meteor";
    const string LOVE_BALL = "love";
    const string NINJA_BALL = "ninja";
    const string SPINNER_BALL = "spinner";
    /// <summary>
    /// Set only in SelectParticleSystem, so it stays null until a skin listed in the table is
    /// selected.
    /// </summary>
    GameObject _Particle;
    GameObject _SmokeLittle;
    GameObject _SmokeBig;
    Sprite lightingBallSprite;
    Sprite blackBallSprite;
    Color toneColor;
    /// <summary>
    /// Keys are the CSV model's BallSkinName as a string, and values are that skin's tone; filled
    /// once by LoadParticleSystemList.
    /// </summary>
    Dictionary<string, Color> skinTones = new Dictionary<string, Color>();


    /// <summary>
    /// Loading must come before UpdateParticle, since selection looks the current skin up in
    /// skinTones.
    /// </summary>
    public void Init()
    {
        LoadParticleSystemList();
        UpdateParticle();
    }

    public GameObject Particle
    {
        get { return _Particle; }
    }

    public GameObject SmokeLittle
    {
        get { return _SmokeLittle; }
    }

    public GameObject SmokeBig
    {
        get { return _SmokeBig; }
    }

    public Sprite LightingBallSprite
    {
        get { return lightingBallSprite; }
    }

    public Sprite BlackBallSprite
    {
        get { return blackBallSprite; }
    }

    public Color ToneColor
    {
        get { return toneColor; }
    }

    void InitParticleSystem()
    {
        //主球周围粒子
        _SmokeLittle = DorneTra.ResourceUtils.GetParticle("Smoke_little");

        //被击飞时全屏的粒子
        _SmokeBig = DorneTra.ResourceUtils.GetParticle("Smoke_big");

        // Called on every UpdateParticle, so a skin change also swaps the burning sprite.
        InitBallBurning();
    }


    void InitBallBurning()
    {
        // Exact, case-sensitive string comparison against the constants above.
        string skinName = RenveVel.BallSkinManager.Instance.CurrentBallSkinName;

        if (skinName == METEOR_BALL)
        {
            lightingBallSprite = DorneTra.ResourceUtils.GetSprite("UI/Basketball/Meteor_Burning");
        }
        else if (skinName == LOVE_BALL)
        {
            lightingBallSprite = DorneTra.ResourceUtils.GetSprite("UI/Basketball/Love_Burning");

        } 
        else if(skinName == SPINNER_BALL)
        {
            lightingBallSprite = DorneTra.ResourceUtils.GetSprite("UI/Basketball/Spinner_Burning");

        }
        else if (skinName == NINJA_BALL)
        {
            lightingBallSprite = DorneTra.ResourceUtils.GetSprite("UI/Basketball/Ninja_Burning");

        }
        else
        {
            lightingBallSprite = DorneTra.ResourceUtils.GetSprite("UI/Basketball/Ball_Burning");
        }
    }


    void LoadParticleSystemList()
    {
        var list = CSVModelManager.Instance.GetTBallSkinResModels();

        foreach (var model in list)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so a repeated skin name
            // in the data, or a second Init, fails here.
            skinTones.Add(model.BallSkinName.ToString(), model.Tone);
        }
    }

    void SelectParticleSystem()
    {
        //获取当前的皮肤名
        string skinName = BallSkinManager.Instance.CurrentBallSkinName;

        // If the skin is not listed, _Particle and toneColor keep their previous values.
        if (skinTones.ContainsKey(skinName))
        {
            // The skin name doubles as the particle resource name.
            _Particle = DorneTra.ResourceUtils.GetParticle(skinName);
            toneColor = skinTones[skinName];
        }
    }

    /// <summary>
    /// 根据篮球皮肤名，获取光特效特效
    /// </summary>
    public GameObject GetBallParticleSystem(string skinName)
    {
        // Unlisted skins return null without trying to load anything.
        if (skinTones.ContainsKey(skinName))
        {
            return DorneTra.ResourceUtils.GetParticle(skinName);
        }

        return null;
    }

    //在改变篮球皮肤时调用
    public void UpdateParticle()
    {
        // Both steps read the current skin name, so calling this after the skin changes keeps
        // sprite, particle and tone consistent.
        InitParticleSystem();
        SelectParticleSystem();
    }
}
