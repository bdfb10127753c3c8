/*
 * Places randomly chosen items along each generated pipe, one more per pipe up to half its curve
 * segments. It holds back the prefab at index 2 until it has been drawn and rejected twice in a
 * row.
 */
using UnityEngine;

public class RandomPlacer : PipeItemGenerator
{
	public PipeItem[] itemPrefabs;

	int currentPipe;
	int coinCount;
	int barrierCurrentVal =2;
	int coinDelay = 2;

	public override void GenerateItems(Pipe pipe)
	{
		var anglePerIndent = pipe.CurveAngle / pipe.CurveSegmentCount;

		// For example, barrierCurrentVal 5 with 8 curve segments is clamped to 4 items.
		var tempBarrierCurrentVal = Mathf.Clamp(barrierCurrentVal,2,pipe.CurveSegmentCount / 2);
		for (int i = 0; i < tempBarrierCurrentVal; i++)
		{
			var item = Instantiate(itemPrefabs[RandomizeItem()]);
			// Items sit two segments apart along the curve, with their angle snapped to one of the
			// pipe's segment positions.
			var angle = Random.Range(0, pipe.pipeSegmentCount) * 360f / pipe.pipeSegmentCount;
			item.Position(pipe, i * anglePerIndent * 2, angle);
		}
		
		barrierCurrentVal++;
	}

	private int RandomizeItem()
	{
		int itemAttempt = -1;
		while (itemAttempt == -1)
		{
			int tempItemIndex = Random.Range(0, itemPrefabs.Length);

			// coinCount persists across calls, so index 2 is accepted on its third consecutive
			// draw. Any accepted pick resets the count.
			if (tempItemIndex == 2 && coinCount < coinDelay)
			{
				coinCount++;
			}
			else
			{
				itemAttempt = tempItemIndex;
				coinCount = 0;
			}
		}

		return itemAttempt;
	}
}
