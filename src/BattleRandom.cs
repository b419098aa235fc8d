using UnityEngine;
using System;

//====================================================
// BATTLE専用乱数コントロールクラス

public class BattleRandom
{
  //generate a random number
  static System.Random random_ = new System.Random();

  //乱数を生成する回数(リプレイ用)
  public static int RandomCount { get { return random_count_; } }
  static int random_count_ = 0;
  /// <summary>
  /// Kept so SetRandomCount can rebuild the same sequence.
  /// </summary>
  static int seed_ = 0;


  /// <summary>
  /// 乱数のシードを設定
  /// </summary>
  /// <param name="set_seed"></param>
  public static void SetSeed(int set_seed)
  {
    seed_ = set_seed;
    random_ = new System.Random(seed_);
    random_count_ = 0;
  }

  /// <summary>
  /// 指定した回数に乱数生成回数を変更する
  /// リプレイ使用
  /// </summary>
  /// <param name="set_count"> 戦闘開始から乱数を生成した回数 </param>
  public static void SetRandomCount(int set_count)
  {
    //乱数を再生成
    SetSeed(seed_);

    // Reseeding first resets the count to zero, so it is set here before the skipping loop.
    random_count_ = set_count;

    //指定した分だけ乱数を捨てて回数を合わせる
    for (int i = random_count_; i > 0; i--)
    {
      // Each discarded draw advances the sequence by one Next call, so after the loop the next
      // draw matches the one made at that count in the original battle.
      random_.Next();
    }
  }

  /// <summary>
  /// 乱数を生成 int型 
  /// </summary>
  /// <returns></returns>
  public static int Range()
  {
    // Every overload makes exactly one call on random_, so one increment per call keeps the count
    // in step with the sequence.
    random_count_++;

    return random_.Next();
  }

  /// <summary>
  /// 指定した範囲の乱数を使用 int型
  /// </summary>
  /// <param name="min"> 開始 </param>
  /// <param name="max"> 終了 </param>
  /// <returns></returns>
  public static int Range(int min, int max)
  {
    random_count_++;

    // max is exclusive, so Range(0, 3) yields 0, 1 or 2.
    return random_.Next(min, max);
  }

  /// <summary>
  /// 指定した範囲の乱数を使用　float型
  /// </summary>
  /// <param name="min"> 開始 </param>
  /// <param name="max"> 終了 </param>
  /// <returns></returns>
  public static float Range(float min, float max)
  {
    random_count_++;

    float rf = (float)random_.NextDouble();

    // rf lies in [0,1), so the result runs from min up to, but not including, max; min 2, max 4,
    // rf 0.25 gives 2.5.
    return min * (1.0f - rf) + max * rf;
  }
}
