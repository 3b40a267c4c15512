/*
 * Turns CSV resource tables into lists of typed setting models. Each public method creates its own
 * CSVLoader and loads one table by its resource path. It then walks every record, scans the
 * table's headers for each one, and copies recognised columns into a new model, converting numbers
 * with Convert. Nothing is cached or shared between calls, so each call reparses its table and
 * returns a new list in record order that the caller owns. The methods are independent and can be
 * called in any order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RenveVel
{
    /// <summary>
    /// Holds no fields, so every instance behaves the same and no method depends on earlier calls.
    /// </summary>
    public class CSVModelManager : Singleton<CSVModelManager>
    {
        /// <summary>
        /// Nothing to prepare here; all loading happens inside each getter.
        /// </summary>
        public CSVModelManager()
        {
            
        }

        /**
         *  ====================================================
         *  ADV SETTING
         *  ====================================================
         * */
        public List<TAdventureSetting> GetAdventureSettings()
        {
            // build the list
            List<TAdventureSetting> _returnList = new List<TAdventureSetting>();

            // load the csv
            CSVLoader _loader = new CSVLoader();
            // The table is loaded anew on every call, so callers that need it often should keep
            // the returned list rather than calling again.
            CSVTable _table = _loader.LoadCSV("CSVTable/AdventureSetting");

            // parse it
            foreach (CSVRecord _record in _table.Records)
            {
                // ignore the Notes 
                TAdventureSetting _newModel = new TAdventureSetting();
                // Fields are matched by header name, not by column position, so columns may appear
                // in any order. A header with no branch is skipped, and a field whose column is
                // absent keeps the model's default value. If two columns share a header, the later
                // one wins because it is assigned last.
                foreach (string _header in _table.Headers)
                {
                    // string.Equals here is ordinal and case-sensitive, so a column titled "id" or
                    // " ID" would not match and ID would stay at its default.
                    if (_header.Equals("ID"))
                    {
                        // Convert.ToInt32 throws on text that is not an integer, such as "12a", or
                        // on values past int range. That exception leaves this method, so no list
                        // is returned at all, not just this row.
                        _newModel.ID = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("TargetValue"))
                    {
                        _newModel.TargetValue = Convert.ToDouble(_record.GetField(_header));
                    }
                    else if (_header.Equals("TimeLimit"))
                    {
                        _newModel.TimeLimit = Convert.ToDouble(_record.GetField(_header));
                    }
                    else if (_header.Equals("Type"))
                    {
                        _newModel.Type = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("Name"))
                    {
						// Text fields in this table go through Convert.ToString, while the other
						// tables assign GetField's result directly.
						_newModel.Name = Convert.ToString(_record.GetField(_header));
                    }
                    else if (_header.Equals("Desc"))
                    {
                        _newModel.Desc = Convert.ToString(_record.GetField(_header));
                    }
                    else if (_header.Equals("ActiveColor"))
                    {
                        _newModel.ActiveColor = Convert.ToString(_record.GetField(_header));
                    }
                    else if (_header.Equals("IdleColor"))
                    {
                        _newModel.IdleColor = Convert.ToString(_record.GetField(_header));
                    }

                }
                _returnList.Add(_newModel);
            }
            
            return _returnList;
        }

        /**
         *  ====================================================
         *  CHALLENGE SETTING
         *  ====================================================
         * */
        public List<TChallengeSetting> GetTChallengeSetting()
        {
            // build the list
            List<TChallengeSetting> _returnList = new List<TChallengeSetting>();

            // load the csv
            CSVLoader _loader = new CSVLoader();
            // This table's headers are lowercase ("index", "name", "desc"); each method matches
            // its own table's exact spelling.
            CSVTable _table = _loader.LoadCSV("CSVTable/ChallengeSetting");

            // parse it
            foreach (CSVRecord _record in _table.Records)
            {
                TChallengeSetting _newModel = new TChallengeSetting();
                foreach (string _header in _table.Headers)
                {
                    if (_header.Equals("index"))
                    {
                        // Feeds the model's index field, which is separate from the row's position
                        // in the returned list.
                        _newModel.index = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("level"))
                    {
                        _newModel.level = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("goal1"))
                    {
                        // Each goal is read as a whole number, so "30" gives 30 while "30.5"
                        // throws.
                        _newModel.goal1 = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("goal2"))
                    {
                        _newModel.goal2 = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("goal3"))
                    {
                        _newModel.goal3 = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("name"))
                    {
                        _newModel.name = _record.GetField(_header);
                    }
                    else if (_header.Equals("desc"))
                    {
                        _newModel.desc = _record.GetField(_header);
                    }
                }
                // The model is added even when no header matched, so a row lacking all these
                // columns yields a model with only default values.
                _returnList.Add(_newModel);
            }

            return _returnList;
        }

        /**
         *  ====================================================
         *  AI Level
         *  ====================================================
         * */
        public List<TAILevelModel> GetAILevel()
        {
            // build the list
            List<TAILevelModel> _returnList = new List<TAILevelModel>();

            // load the csv
            CSVLoader _loader = new CSVLoader();
            // Only the four columns below are read from this table.
            CSVTable _table = _loader.LoadCSV("CSVTable/AILevel");

            // parse it
            foreach (CSVRecord _record in _table.Records)
            {
                // ignore the Notes 
                TAILevelModel _newModel = new TAILevelModel();
                foreach (string _header in _table.Headers)
                {
                    // The column "AILevel" fills aiLevel; the CSV names lack the ai prefix that
                    // the model fields carry.
                    if (_header.Equals("AILevel"))
                    {
                        _newModel.aiLevel = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("ShootDetectProb"))
                    {
                        // No range check is made, so a probability outside 0–1 in the CSV passes
                        // through unchanged.
                        _newModel.aiShootDetectProb = Convert.ToDouble(_record.GetField(_header));
                    }
                    else if (_header.Equals("BarrierDetectProb"))
                    {
                        _newModel.aiBarrierDetectProb = Convert.ToDouble(_record.GetField(_header));
                    }
                    else if (_header.Equals("SmartProb"))
                    {
                        _newModel.aiSmartProb = Convert.ToDouble(_record.GetField(_header));
                    }
                }
                _returnList.Add(_newModel);
            }

            return _returnList;
        }

        /**
         *  ====================================================
         *  Skin 
         *  ====================================================
         * */
        public List<TSkinModel> GetTSkinModels()
        {
            // build the list
            List<TSkinModel> _returnList = new List<TSkinModel>();

            // load the csv
            CSVLoader _loader = new CSVLoader();
            // The resource named SkinName fills TSkinModel entries.
            CSVTable _table = _loader.LoadCSV("CSVTable/SkinName");

            // parse it
            foreach (CSVRecord _record in _table.Records)
            {
                // ignore the Notes 
                TSkinModel _newModel = new TSkinModel();
                foreach (string _header in _table.Headers)
                {
                    if (_header.Equals("ID"))
                    {
                        _newModel.ID = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("name"))
                    {
                        // The "name" column fills SkinName, and the "JPG" column below fills
                        // JPGName, both copied as text without conversion.
                        _newModel.SkinName = _record.GetField(_header);
                    }
                    else if (_header.Equals("JPG"))
                    {
                        _newModel.JPGName = _record.GetField(_header);
                    }
                }
                _returnList.Add(_newModel);
            }
            return _returnList;
        }

        /**
         *  ====================================================
         *  Team
         *  ====================================================
         * */
        public List<TTeamModel> GetTTeamModels()
        {
            // build the list
            List<TTeamModel> _returnList = new List<TTeamModel>();

            // load the csv
            CSVLoader _loader = new CSVLoader();
            // Only ID and name are read from this table; any further columns are ignored.
            CSVTable _table = _loader.LoadCSV("CSVTable/TeamName");

            // parse it
            foreach (CSVRecord _record in _table.Records)
            {
                // ignore the Notes 
                TTeamModel _newModel = new TTeamModel();
                foreach (string _header in _table.Headers)
                {
                    if (_header.Equals("ID"))
                    {
                        // Row ID is stored as given; duplicates or gaps are not checked, so two
                        // rows with ID 3 both appear in the list.
                        _newModel.ID = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("name"))
                    {
                        _newModel.Name = _record.GetField(_header);
                    }
                }
                _returnList.Add(_newModel);
            }
            return _returnList;
        }

        /**
         *  ====================================================
         *  Ball Skins
         *  ====================================================
         * */
        public List<TUnlockSkinConditionModel> GetTUnlockSkinConditionModels()
        {
            // build the list
            List<TUnlockSkinConditionModel> _returnList = new List<TUnlockSkinConditionModel>();

            // load the csv
            CSVLoader _loader = new CSVLoader();
            // This table carries both the unlock rule and the coin cost for each entry.
            CSVTable _table = _loader.LoadCSV("CSVTable/UnlockSkinCondition");

            // parse it
            foreach (CSVRecord _record in _table.Records)
            {
                // ignore the Notes 
                TUnlockSkinConditionModel _newModel = new TUnlockSkinConditionModel();
                foreach (string _header in _table.Headers)
                {
                    if (_header.Equals("ID"))
                    {
                        _newModel.ID = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("name"))
                    {
                        _newModel.Name = _record.GetField(_header);
                    }
                    else if (_header.Equals("unlock"))
                    {
                        // The "unlock" column fills UnlockNumber and "unlock_type" fills Type, so
                        // the CSV names differ from the model's.
                        _newModel.UnlockNumber = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("unlock_type"))
                    {
                        _newModel.Type = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("description"))
                    {
                        _newModel.Description = _record.GetField(_header);
                    }
                    else if (_header.Equals("coin_need_state"))
                    {
                        // The "coin_need_state" column fills CoinUnlockType and "coin_count" fills
                        // CoinCount, both as integers.
                        _newModel.CoinUnlockType = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("coin_count"))
                    {
                        _newModel.CoinCount = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("special_group"))
                    {
                        // Only the integer 1 becomes true; 0, 2 or -1 all give false, and
                        // non-numeric text throws as with the other integer columns.
                        _newModel.InSpecialGroup = Convert.ToInt32(_record.GetField(_header)) == 1? true : false;
                    }
                    else if (_header.Equals("random_group"))
                    {
						// Uses the same rule as InSpecialGroup: exactly 1 means true.
						_newModel.InRandomGroup = Convert.ToInt32(_record.GetField(_header)) == 1? true : false;
                    }
                }
                _returnList.Add(_newModel);
            }
            return _returnList;
        }

        /**
         *  ====================================================
         *  Ball Skin Resource
         *  ====================================================
         * */
        public List<TBallSkinResModel> GetTBallSkinResModels()
        {
            // build the list
            List<TBallSkinResModel> _returnList = new List<TBallSkinResModel>();

            // load the csv
            CSVLoader _loader = new CSVLoader();
            // Header casing here is "Name", unlike the lowercase "name" in the skin and team
            // tables.
            CSVTable _table = _loader.LoadCSV("CSVTable/BallSkinResource");

            // parse it
            foreach (CSVRecord _record in _table.Records)
            {
                // ignore the Notes 
                TBallSkinResModel _newModel = new TBallSkinResModel();
                foreach (string _header in _table.Headers)
                {
                    if (_header.Equals("ID"))
                    {
                        _newModel.ID = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("Name"))
                    {
                        _newModel.BallSkinName = _record.GetField(_header);
                    }
                    else if (_header.Equals("JPG"))
                    {
                        _newModel.JPGName = _record.GetField(_header);
                    }
                    else if (_header.Equals("R"))
                    {
                        // R, G and B are read as integers with no clamping, so "300" stays 300 and
                        // "-5" stays -5.
                        _newModel.R = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("G"))
                    {
                        _newModel.G = Convert.ToInt32(_record.GetField(_header));
                    }
                    else if (_header.Equals("B"))
                    {
                        _newModel.B = Convert.ToInt32(_record.GetField(_header));
                    }
                }
                // Rows are appended in the order the loader yields them, so list positions follow
                // the CSV rows.
                _returnList.Add(_newModel);
            }
            return _returnList;
        }
    }
}
