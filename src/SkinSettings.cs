/*
 * Holds a skin's quest flag and cost as set in the inspector, readable from outside but set only
 * inside.
 */
using UnityEngine;

public class SkinSettings : MonoBehaviour
{
	[SerializeField]
	private bool isQuestable;

	[SerializeField]
	private int cost;

	public bool IsQuestable
	{

		get
		{
			return isQuestable;
		}

		private set
		{
			isQuestable = value;
		}
	}

	public int Cost
	{
		get
		{
			return cost;
		}

		private set
		{
			cost = value;
		}
	}

}
