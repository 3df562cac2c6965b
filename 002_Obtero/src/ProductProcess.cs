/*
 * Opens the detail dialog that matches a product's type, building the parameter object each dialog
 * scene expects and adding that scene through the SceneManager singleton. Plain items and unlisted
 * types use ItemDialogWindow with the optional action button. Game items go to the equipment
 * dialog together with skill data. The three cutie types and skill books each open their own
 * dialog, and none of them receives the action button.
 */
using UnityEngine;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;

/// <summary>
/// プロダクト関連処理
/// </summary>
public static class ProductProcess
{
    /// <summary>
    /// 商品詳細画面へ
    /// </summary>
    /// <param name="product">プロダクト</param>
    public static void OpenProductDetailWindow(ProductEntity product, Button.ButtonParams actionButtonParams = null)
    {
        ItemDialogWindow.WindowParams dialogWindowParams = null;

		//商品タイプに合わせて、アイテム表示主を生成する
		switch (product.productType)
		{
            // The title is set explicitly here, matching what SetUp would fall back to anyway.
            case ProductType.Item:
                dialogWindowParams = new ItemDialogWindow.WindowParams(product);
                dialogWindowParams.windowTitle = product.GetProductName();
                dialogWindowParams.actionButtonParams = actionButtonParams;
                Singleton<SceneManager>.Instance.AddScene<ItemDialogWindow>(sceneParam: dialogWindowParams);
                break;

			//フルサイズ表示
			case ProductType.GameItem:

                // The skill values stay null when the product carries no parameters. The equipment
                // dialog also gets the main player's fielding position, the product number and the
                // caller's action button.
                var useSkillId = default(int?);
                var activeSkillId = default(int?);
                var skillIconNumber = default(int?);

                if(product.productParameters != null)
                {
                    useSkillId        = product.productParameters.normalSkillId;
                    activeSkillId     = product.productParameters.activeSkillId;
                    skillIconNumber   = product.productParameters.typeImageNumber;
                }

                var param = new EquipItemDialogWindow.WindowParams(
                    MyUserData.Instance.mainPlayer.fieldingPositionType,
                    null,
                    product.productNumber,
                    useSkillId,
                    activeSkillId,
                    skillIconNumber,
                    null,
                    null,
                    actionButtonParams);

                Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(sceneParam: param);
                break;


            // The three cutie dialogs share one Param type built from the product number alone,
            // and the scene type decides which dialog opens.
            case ProductType.CutieGrowth:
                Singleton<SceneManager>.Instance.AddScene<CutieGrowthItemDialogWindow>(
                    sceneParam: new CutieItemDialogWindowBase.Param(
                    product.productNumber,
                    null,
                    null
                    )
                );
                break;

            case ProductType.CutieCure:
                Singleton<SceneManager>.Instance.AddScene<CutieCureItemDialogWindow>(
                    sceneParam: new CutieItemDialogWindowBase.Param(
                        product.productNumber,
                        null,
                        null
                    )
                );
                break;

            case ProductType.CutieUtility:
                Singleton<SceneManager>.Instance.AddScene<CutieUtilityItemDialogWindow>(
                    sceneParam: new CutieItemDialogWindowBase.Param(
                        product.productNumber,
                        null,
                        null
                    )
                );
				break;

            case ProductType.Skillbook:
                // The skill book dialog receives the product itself rather than a parameter
                // object.
                Singleton<SceneManager>.Instance.AddScene<SkillBookDialogWindow>(sceneParam: product);
                break;

                
			//その他のアイテム
			default:
				// Unlisted types put the product name into the message instead. Because
				// windowTitle stays unset, SetUp also shows the product name as the title.
				dialogWindowParams = new ItemDialogWindow.WindowParams(product);
                dialogWindowParams.message = product.GetProductName();
				dialogWindowParams.actionButtonParams = actionButtonParams;
				Singleton<SceneManager>.Instance.AddScene<ItemDialogWindow>(sceneParam: dialogWindowParams);
				break;
		}
    }
}
