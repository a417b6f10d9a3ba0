using UnityEngine;

public static partial class host
{
	static void hubScene() { }
	static void ingameScene() { }
	static void gardenScene() { }
	static void globeScene() { }
}
