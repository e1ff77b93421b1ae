/// <summary>
/// Something a rolling boulder smashes open (cDungeon_BoulderBehaviour finds it under its m_Gate).
/// </summary>
public interface IDungeon_Opener
{
	void Break();
}
