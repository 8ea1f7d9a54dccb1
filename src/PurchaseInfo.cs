/// <summary>
/// 課金アイテムの購入を受け取る側（PurchaseManager.RegisterPurchaseInfo に登録する）
/// </summary>
public interface PurchaseInfo
{
	string ProductID { get; }
	void OnPurchased();
}
