/// <summary>
/// Enums for locator groups and single locator types, each using None = -1 so real values start at
/// 0.
/// </summary>
public class LocatorTypeDefinitions
{
	public enum LocatorGroupTypes
	{
		None = -1,
		AIMegWalkLocators,
		AIBrunoWalkLocators,
		AISpawnLocators
	}

	public enum LocatorTypes
	{
		None = -1,
		CutsceneSpawnLocator,
		CutsceneCameraFocusLocator,
		CutsceneCharacterStandLocator
	}
}
public class LocatorData
{
	/// <summary>
	/// LocatorLoader.GetLocator uses this area id, then the type and name, to find one locator.
	/// </summary>
	public int areaId;

	public LocatorTypeDefinitions.LocatorTypes locatorType;

	public string name;
}
