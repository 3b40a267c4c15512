/*
 * Keeps the AI ball's effects in step with the AI's current ball skin. Init fills a map from skin
 * name to tone colour out of the skin table, then UpdateParticle reloads the shared smoke effects
 * and burning-ball sprite. When the current AI skin is in that map, UpdateParticle also loads the
 * particle of the same name and takes its tone colour. UpdateParticle can be called again on its
 * own after the AI skin changes, while Init should run only once.
 */
using System.Collections.Generic;
using UnityEngine;
using BSKCore;
using RenveVel;
using DorneTra;

/// <summary>
/// AI球的特效管理
/// </summary>
public class AIParticleManager : Singleton<AIParticleManager> {

    public GameObject Particle { get; private set; }

    public GameObject SmokeLittle { get; private set; }

    public GameObject SmokeBig { get; private set; }

    private Dictionary<string, Color> skinTones = new Dictionary<string, Color>();

    public Sprite LightingBallSprite { get; private set; }

    public Sprite BlackBallSprite { get; private set; }

    public Color ToneColor { get; private set; }

    public void Init() {
        LoadParticleSystemList();
        UpdateParticle();
    }

    /// <summary>
    /// 初始化粒子系统
    /// </summary>
    private void InitParticleSystem() {
        SmokeLittle = ResourceUtils.GetParticle("Smoke_little");
        SmokeBig = ResourceUtils.GetParticle("Smoke_big");
        LightingBallSprite = ResourceUtils.GetSprite("UI/Basketball/Ball_Burning");
    }

    private void LoadParticleSystemList() {
        List<TBallSkinResModel> list = CSVModelManager.Instance.GetTBallSkinResModels();
        foreach (TBallSkinResModel model in list) {
            // Dictionary.Add throws on a key already present, so a skin name listed twice in the
            // table, or a second Init call, raises an exception because the map is never cleared.
            skinTones.Add(model.BallSkinName.ToString(), model.Tone);
        }
    }

    private void SelectParticleSystem() {
        string currentBallSkinName = BallSkinManager.Instance.CurrentAISkinName;
        // Unknown skins keep the previous Particle and ToneColor rather than clearing them.
        if (skinTones.ContainsKey(currentBallSkinName)) {
            Particle = ResourceUtils.GetParticle(currentBallSkinName);
            ToneColor = skinTones[currentBallSkinName];
        }
    }

    public void UpdateParticle() {
        InitParticleSystem();
        SelectParticleSystem();
    }
}
