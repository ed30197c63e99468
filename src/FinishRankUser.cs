/*
 * Holds the name, rank and score labels and profile picture for one finish-ranking row.
 */
using UnityEngine;

public class FinishRankUser : MonoBehaviour {

	public UILabel nameLabel, rankLabel, scoreLabel;
	public UISprite profilePic;

}
