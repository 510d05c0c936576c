// Stand-in for the GUI Animator asset's GEAnimSystem: the shared speed that divides every GEAnim delay and duration.
public class GEAnimSystem
{
	public static readonly GEAnimSystem Instance = new GEAnimSystem();

	public float m_GUISpeed = 1f;
}
