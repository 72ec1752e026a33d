/*
 * Turns stages, skins and diamond packs into pay requests for AndroidPayHelper. Each startPay
 * method maps the item's numeric id to a product id through IapController and puts it in a
 * one-entry dictionary under "productId". It then hands that dictionary to the matching WithDict
 * method, which picks the name and price and calls pay. The WithDict methods can also be called
 * directly with a dictionary the caller builds.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class MelvoNexPayAdaptor
	{
		private static MelvoNexPayAdaptor instance = new MelvoNexPayAdaptor();
		private MelvoNexPayAdaptor()
		{
		}

		private AndroidPayHelper androidPayHelper = AndroidPayHelper.sharedHelper();
		/// <summary>
		/// PayUnityCallback.onPaySuccess reads this same key back from the result map, so the two
		/// must stay equal.
		/// </summary>
		private const string payProductIdKey = "productId";

		public void startPayStage(StageInfo stageInfo) {
			string id = IapController.getProductId(stageInfo.stageId.ToString());
			Dictionary<string, string> dict = androidPayHelper.createDictWithSingleValue(payProductIdKey, id);
			startPayStageWithDict(stageInfo, dict);
		}

		public void startPayStageWithDict(StageInfo stageInfo, Dictionary<string, string> dict) {
			int price = stageInfo.unlockRmb;
			string name = stageInfo.stageName;
			androidPayHelper.pay(name, price, dict);
		}
		
		public void startPaySkin(SkinInfo skinInfo) {
			string id = IapController.getProductId(skinInfo.skinId.ToString());
			Dictionary<string, string> dict = androidPayHelper.createDictWithSingleValue(payProductIdKey, id);
			startPaySkinWithDict(skinInfo, dict);
		}
		
		public void startPaySkinWithDict(SkinInfo skinInfo, Dictionary<string, string> dict) {
			// Skins are charged a fixed 1000, while stage and diamond prices come from their data.
			int price = 1000;
			string name = skinInfo.skinName;
			androidPayHelper.pay(name, price, dict);
		}

		public void startPayDiamond(int iapDiamondId) {
			string id = IapController.getProductId(iapDiamondId.ToString());
			Dictionary<string, string> dict = androidPayHelper.createDictWithSingleValue(payProductIdKey, id);
			startPayDiamondWithDict(iapDiamondId, dict);
		}
		
		public void startPayDiamondWithDict(int iapDiamondId, Dictionary<string, string> dict) {
			// Name and price both come from the shared IapDiamondManager table, keyed by the same
			// id that was used for the product lookup.
			IapDiamondManager mgr = CSVManager<IapDiamondManager>.sharedManager();
			int price = mgr.getRmb(iapDiamondId);
			string name = mgr.getName(iapDiamondId);
			androidPayHelper.pay(name, price, dict);
		}

		public static MelvoNexPayAdaptor sharedAdaptor() {
			return instance;
		}
	}
}
