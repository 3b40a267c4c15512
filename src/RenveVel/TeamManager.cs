/*
 * Builds team lookups from the team CSV models: IDs map to names, and names map to logo sprites
 * loaded from a fixed resource folder. Init must run before either map or CurrentTeamSprite is
 * read. The current team name is cached here and stored in CommonDataManager.
 */
using DorneTra;
using System.Collections.Generic;
using UnityEngine;

namespace RenveVel
{
    public class TeamManager : Singleton<TeamManager>
    {
        private const string DEFAULT_IMG_PATH = "UI/ChooseTeamView/Team/";
        private Dictionary<string, Sprite> teamImgDic;
        private Dictionary<int, string> teamNameDic;

        public TeamManager()
        {
        }

        /// <summary>
        /// The name map must be filled first, because LoadTeamImg walks it. A second call re-adds
        /// the same names, and Dictionary.Add throws on a duplicate key.
        /// </summary>
        public void Init()
        {
            InitTeamDic();
            LoadTeamImg();
        }

        #region Img
        public Dictionary<string, Sprite> TeamImgDic => teamImgDic;

        private void LoadTeamImg()
        {
            if (teamImgDic == null)
            {
                teamImgDic = new Dictionary<string, Sprite>();
            }

            // Keys are read as 0 through Count-1, so this expects team IDs numbered from zero with
            // no gaps; three teams need IDs 0, 1 and 2.
            for (var i = 0; i < teamNameDic.Count; i++)
            {
                var teamName = teamNameDic[i];
                var sprite = ResourceUtils.GetSprite(DEFAULT_IMG_PATH + teamName);
                teamImgDic.Add(teamName, sprite);
            }
        }
        #endregion

        #region Common
        public Dictionary<int, string> TeamNameDic => teamNameDic;

        private void InitTeamDic()
        {
            if (teamNameDic == null)
            {
                teamNameDic = new Dictionary<int, string>();
            }

            var list = Singleton<CSVModelManager>.Instance.GetTTeamModels();

            foreach (var model in list)
            {
                // If two models share an ID, the first name is kept and later ones are skipped.
                if (!teamNameDic.ContainsKey(model.ID))
                {
                    teamNameDic.Add(model.ID, model.Name);
                }
            }
        }

        private string currentTeamName;
        public string CurrentTeamName
        {
            get
            {
                // A null or empty cache makes each read fetch the stored name again until a
                // non-empty value comes back.
                if (string.IsNullOrEmpty(currentTeamName))
                {
                    currentTeamName = Singleton<CommonDataManager>.Instance.CurrentTeamName;
                }
                return currentTeamName;
            }
            set
            {
                currentTeamName = value;
                // Writes through so the stored value matches this cache.
                Singleton<CommonDataManager>.Instance.CurrentTeamName = value;
            }
        }

        public Sprite CurrentTeamSprite
        {
            get
            {
                // Reads the name through CurrentTeamName, which loads the saved choice; null means
                // no logo for that name.
                if (teamImgDic.ContainsKey(CurrentTeamName))
                {
                    return teamImgDic[CurrentTeamName];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion
    }
}
