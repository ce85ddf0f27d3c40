// ゲーム全体で使うID
public class GlobalData
{
	// スクープ
	public const int BAGGAGE_30_ID = Baggage.ID_TREASURE;
	// 赤の車
	public const int CAR_50_FIRE = Baggage.ID_MONSTER_FIRE;
	// 青の車
	public const int CAR_51_WATER = Baggage.ID_MONSTER_WATER;
}
