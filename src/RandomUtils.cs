/*
 * Random helpers: a struct that pairs an ID with a weight, a weighted pick over a list of them,
 * and an integer drawn from a float range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 权重
/// </summary>
public struct RandomWeighted {

	public int ID;
	public float weight;

	public RandomWeighted( int id, float wei ) {
		ID = id;
		weight = wei;
	}

}

public class RandomUtils
{
        /// <summary>
        /// 根据权重 算出ID  返回ID
        /// </summary>
        public static int getWeightRandomNum(List<RandomWeighted> _list) {

		if (_list == null || _list.Count == 0) {
			
			Debug.LogWarning("Generate Random Number Error ");
			
			return 0;
		}

		float MaxValue = 0;

		for( int i = 0; i < _list.Count ; i ++ ) {
			MaxValue+= _list[i].weight;
		}

		// With weights 1 and 3 (total 4), r*4+1 floored gives 1 to 4, and 5 only when r is exactly
		// 1. A value of 1 returns the first ID, 2 to 4 return the second, and 5 outlasts both
		// weights and reaches the final return 0.
		float nValue = Mathf.Floor( UnityEngine.Random.Range(0f, 1f) * MaxValue + 1 );

		for( int i = 0; i < _list.Count ; i ++ ) {

			nValue-= _list[i].weight;

			if( nValue <= 0 ) {
				return _list[i].ID;
			}

		}

		return 0;

	}
    
    
    /// <summary>
    /// 随机一个区间内的整数int
    /// </summary>
    public static int GetIntagerNumberInRange(  float min ,float max ) {

        // Casting truncates the float draw; for example, (1, 3) yields 1 or 2, and yields 3 only
        // when the draw hits max exactly.
        return (int)UnityEngine.Random.Range(  min  , max);
    }

    
}
