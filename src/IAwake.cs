/// <summary>
/// Scripts inside a page prefab that need setting up once the page is instantiated, even while
/// inactive; cPage.AwakeScripts calls OnAwake on each.
/// </summary>
public interface IAwake
{
	void OnAwake();
}
