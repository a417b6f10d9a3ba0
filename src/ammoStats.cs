using System;

// The ammunition kinds (itemAmmo item ids) and the reach of a shot.
public class ammoStats {
	public enum ammoIDs
	{
		NORMAL,
		HEAVY,
		REVEAL,
		REPAIR,
		SHIELD
	}

	[Serializable]
	public class ammoStat
	{
		public int range; // damage radius in metres
		public int revealRange; // radius it uncovers in metres
	}
}
