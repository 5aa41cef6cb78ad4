using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PairData<T> {
    public T first;
    public T second;

    public PairData() { }

    public PairData(T first, T second){
        this.first = first;
        this.second = second;
    }
}

public class RewardChance{
    public RewardChance() {
    }

    //NOTE: Do not use this for Booster Chest, there is a special treatment for Booster Chests
    public static List<RegularData> GenerateRewards(List<PairList> rewardPair) {
        List<RegularData> rewards = new List<RegularData>();
        foreach (PairList pair in rewardPair) {
            // Earlier draws are passed in as uniqueRewards for each later draw.
            rewards.Add(GenerateRewards(pair, rewards));
        }
        return rewards;
    }

    public static RegularData GenerateRewards(PairList rewardPair, List<RegularData> uniqueRewards = null) {
        // Each reward without a chance gets weight 1. The list is shared, so the caller's PairList
        // is changed too.
        if (rewardPair.rewardStr.Count > rewardPair.chance.Count) {
            while (rewardPair.rewardStr.Count > rewardPair.chance.Count) {
                Debug.LogWarning("RewardChancePair has invalid chances, adding default value!");
                rewardPair.chance.Add(1);
            }
        }

        //We might have float numbers thus we jack everything up by 10 so we don't lose precission while making it a whole number
        List<int> weight = new List<int>();
        rewardPair.chance.ForEach(x => {
            weight.Add(x * 10);
        });

        //Integrate the chances and sum up all the previous chances

        //Sum up all the chances
        int sumChances = weight.Sum();

        // The max is exclusive, so the roll is in [0, sum). Example: chances 1,3 give weights
        // 10,30; rolls 0-9 pick index 0 and 10-39 pick index 1.
        int thresholdOdds = UnityEngine.Random.Range(0, sumChances);
        int index = 0;

        //Look for the entry in which the threshold is located
        while (index < weight.Count - 1 && thresholdOdds >= weight[index]) {
            thresholdOdds -= weight[index]; // Substract the previous chance from the threshold
            ++index; //Increment the index up by 1
        }

        //Found! Acquire the index in which the reward is placed
        string rewardStr = rewardPair.rewardStr[index];

        //Generate Reward between a certain range
        if (rewardStr.Contains("-")) {
            // Expects "min-max name": the first token is the range and the second is the reward
            // name. Further tokens are dropped.
            string[] values = rewardStr.Split(' ');
            int amount = Utilities.GetAmountFromRange(values[0]);
            rewardStr = amount + " " + values[1];
        }

        //Return the value after parsing
        return Utilities.ParseRegular(rewardStr, ParseRegularFormat.NormalWithAmount, null, uniqueRewards)[0];
    }

    public struct PairList {
        public List<string> rewardStr;
        public List<int> chance;
    }
}
