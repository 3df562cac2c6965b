/*
 * Base for states that can be saved and resumed after an interruption. Data goes to two JSON
 * files. The initial data is written by SaveResumeInitialData, and the state's own fields by
 * SaveResumeData through the rotating export. RestoreFromResumeData reads both back, puts the
 * initial data onto the state, and then either marks it resumed or deletes both files. Subclasses
 * supply the file keys and their concrete types.
 */
using System;
using Obtero.Models.Data;
using Newtonsoft.Json;

namespace Obtero.Models.State
{
    /// <summary>
    /// 中断再開する状態を表すクラス
    /// </summary>
    public abstract class ResumableState : IBaseState, IExportable
    {
        /// <summary>
        /// A non-public field, so it is not written with the state's JSON; it is saved under its
        /// own key and set again on restore.
        /// </summary>
        protected ResumableInitData _initialData;  // 初期化時のデータ

        #region IExportable
        [JsonIgnore]
        public abstract string initialDataExportKey { get; }
        [JsonIgnore]
        public abstract string stateExportKey { get; }
        #endregion IExportable

        public abstract void SaveResumeData();

        protected ResumableState()
        {
        }

        #region Resume Properties
        [JsonIgnore]
        public bool resumed { get; set; }
        [JsonIgnore]
        public DateTime expiredAt { get { return _initialData.expiredAt; } set { _initialData.expiredAt = value; } }
        #endregion Resume Properties

        #region Utility
        public void SaveResumeInitialData<INIT_TYPE>() where INIT_TYPE : ResumableInitData
        {
            // Nothing is written while the first tutorial is running.
            if (!MyUserData.Instance.IsInFirstTutorial())
            {
                // _initialData must be of type INIT_TYPE, or the cast throws.
                JsonExporter.ExportJsonFile(initialDataExportKey, (INIT_TYPE)_initialData);
            }
        }

        public void SaveResumeData<T>() where T : ResumableState
        {
            if (!MyUserData.Instance.IsInFirstTutorial())
            {
                JsonExporter.ExportJsonFileWithRotate(stateExportKey, (T)this);
            }
        }

        public static STATE_TYPE RestoreFromResumeData<INIT_TYPE, STATE_TYPE>(string initialDataExportKey, string stateExportKey)
            where INIT_TYPE : ResumableInitData
            where STATE_TYPE : ResumableState
        {
            // Returns null when either file is missing or either import fails. When
            // CheckResumedData rejects the data, the loaded state is still returned but resumed
            // stays false and the files are deleted, so callers should check resumed.
            bool resumed = false;
            // (1) ファイルが存在する && 壊れていない
            if (JsonExporter.ExistsJsonFile(initialDataExportKey) && JsonExporter.ExistsRotateJsonFile(stateExportKey))
            {
                resumed = true;
            }

            // (2) 初期状態が復元できる
            INIT_TYPE initialData = null;
            if (resumed)
            {
                try
                {
                    initialData = JsonExporter.ImportJsonFile<INIT_TYPE>(initialDataExportKey);
                    resumed = true;
                }
                catch
                {
                    resumed = false;
                }
            }

            // (3) 保存されたデータ
            STATE_TYPE state = null;
            if (resumed)
            {
                state = JsonExporter.ImportJsonFileWithRotate<STATE_TYPE>(stateExportKey);

                if (state != null)
                {
                    // Puts the separately stored initial data back onto the state before the
                    // check, so overrides can read it.
                    state._initialData = initialData;

                    // (4) 再開有効な状態か
                    resumed = state.CheckResumedData();
                }
                else
                {
                    resumed = false;
                }
            }

            if (resumed)
            {
                state.OnResumeSuccess();
            }
            else
            {
                // Any failed step removes both files, so the same save is not loaded again.
                DeleteResumeData(initialDataExportKey, stateExportKey);
            }

            return state;
        }
        #endregion Utility

        #region for Override
        /// <summary>
        /// Overrides can reject loaded data; a false result deletes the save files.
        /// </summary>
        protected virtual bool CheckResumedData() { return true; }        // 再開確認
        protected virtual void OnResumeSuccess() { resumed = true; }      // resume 成功
        #endregion Override

        #region new static method
        public static void DeleteResumeData(string initialDataExportKey, string stateExportKey)
        {
            JsonExporter.DeleteJsonFile(initialDataExportKey);
            JsonExporter.DeleteRotateJsonFile(stateExportKey);
        }
        #endregion new static method
    }
}
