using UnityEngine;

// The panel of a quest in the quest list; the reward screen keeps the one whose reward it shows.
public class questPanel : MonoBehaviour {
}
