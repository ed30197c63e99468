/*
 * Holds the name and rank labels and profile picture for one ranking row.
 */
using UnityEngine;

public class RankUser : MonoBehaviour {

	public UILabel nameLabel, rankLabel;
	public UISprite profilePic;

}
