// ゲーム全体で使うID
public class GlobalData
{
	// スクープ（Baggage.ID_TREASURE）
	public const int BAGGAGE_30_ID = 30;
	// 赤の車（Baggage.ID_MONSTER_FIRE）
	public const int CAR_50_FIRE = 50;
	// 青の車（Baggage.ID_MONSTER_WATER）
	public const int CAR_51_WATER = 51;
}
