/*
 * Holds a single CommonSerialCampaignData reference. It is stored and returned unchanged, and
 * reads return null until the setter has been called.
 */
using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Models.State {
    /// <summary>
    /// 共通連続ログインキャンペーンの状態
    /// </summary>
    public class CommonSerialCampaignState : IBaseState {

        // データモデル
        private CommonSerialCampaignData _commonSerialCampaignData;

        public CommonSerialCampaignState() {
        }


        public void SetCommonSerialCampaignData(CommonSerialCampaignData commonSerialCampaignData) {
            _commonSerialCampaignData = commonSerialCampaignData;
        }

        public CommonSerialCampaignData GetCommonSerialCampaignData() {
            return _commonSerialCampaignData;
        }


    }
}
