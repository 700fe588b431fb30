using UnityEngine;

// The background piece of the leaderboard panel; LeaderBoardController holds it, and nothing more is asked of it.
public class LeaderBoardBgControl : MonoBehaviour
{
}
