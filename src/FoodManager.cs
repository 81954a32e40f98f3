using System;
using static com.calnero.core.assetloader.AssetLoaderService;
using com.calnero.managers;
using FluxCore;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using Zenject;
using Random = UnityEngine.Random;

public sealed class FoodManager : BaseManager<FoodManager>
{
    private const string FoodCollectionPath = "Foods";
    private const string FoodAtlasPath = "Atlases/FoodAtlas";

    [Zenject.Inject]
    private GameConfigurationManager _gameConfigurationManager;

    private List<FoodInfo> _taskUnlockedFoods = new List<FoodInfo>();

    FoodInfoCollection Foods;
    SpriteAtlas FoodAtlas;
    int _cumulativeFoodWeight;

    public override void AddDelegate(ISubscriber subscriber)
    {
    }
    
    public override void RemoveDelegate(ISubscriber subscriber)
    {
    }

    protected override IEnumerator InitializeManager()
    {
        AssetLoader.ReadCollection<FoodInfoCollection>(FoodCollectionPath, c => { this.Foods = c; });
        FoodAtlas = Resources.Load<SpriteAtlas>(FoodAtlasPath);
        // Waits until the asset loader reports no pending reads, so Foods and FoodAtlas are set
        // before the manager signals ready.
        yield return new WaitWhile(() => IsWaitingAnyAsset());
        SetManagerReady();
    }
   
    public bool IsUnlocked(string foodId)
    {
        return _taskUnlockedFoods.Any(f => f.Id == foodId);
    }
    
    public void AddTaskUnlockedFood(string id)
    {
        // The unlocks are replayed on every start of the café, so a food is added once.
        if (IsUnlocked(id)) return;
        var food = GetFood(id);
        _taskUnlockedFoods.Add(food);
        CalculateFoodWeights();
    }

    
    public void CalculateFoodWeights()
    {
        _cumulativeFoodWeight = 0;

        // Walks from the newest unlock backwards so the newest three get their own configured
        // weights. For example, with five foods and default config the cumulative values are
        // 13000, 18000, 21000, 22000 and 23000.
        for (int i= _taskUnlockedFoods.Count - 1; i >= 0; i--)
        {
            if (i == _taskUnlockedFoods.Count - 1)
            {
                _taskUnlockedFoods[i].Weight = _gameConfigurationManager.GetIntConfiguration("Customer.PlaceDish.LastUnlockedWeight", 13000);
            }
            else if (i == _taskUnlockedFoods.Count - 2)
            {
                _taskUnlockedFoods[i].Weight = _gameConfigurationManager.GetIntConfiguration("Customer.PlaceDish.SecondToLastPreviousUnlockedWeight", 5000);
            }
            else if (i == _taskUnlockedFoods.Count - 3)
            {
                _taskUnlockedFoods[i].Weight = _gameConfigurationManager.GetIntConfiguration("Customer.PlaceDish.ThirdToLastPreviousUnlockedWeight", 3000);
            }
            else
            {
                _taskUnlockedFoods[i].Weight = _gameConfigurationManager.GetIntConfiguration("Customer.PlaceDish.DefaultUnlockedWeight", 1000);
            }
            
            _cumulativeFoodWeight += _taskUnlockedFoods[i].Weight;
            _taskUnlockedFoods[i].CumulativeWeight = _cumulativeFoodWeight;
        }
        
        // After the loop, the last unlocked food holds the smallest cumulative weight. The list
        // stays in unlock order, so GetRandomUnlockedFood scans it from the end.
    }

    [ContextMenu("GetRandomUnlockedFood")]
    public FoodInfo GetRandomUnlockedFood()
    {
        // AddTaskUnlockedFood keeps the weights and the total up to date.
        if (_taskUnlockedFoods.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so the value lies in 1 to total
            // and each food gets its full share.
            int randomValue = Random.Range(1, _cumulativeFoodWeight + 1);

            for(int i = _taskUnlockedFoods.Count - 1; i >= 0; i--)
            {
                if (randomValue <= _taskUnlockedFoods[i].CumulativeWeight)
                    return _taskUnlockedFoods[i];
            }
            
            Debug.LogError("No food selected for random unlocked.");
            
            // Falls back to the first entry, which has the largest cumulative weight.
            return _taskUnlockedFoods.First();
        }

        Debug.LogError("Unlocked food count 0");
        // GetRandomUnlockedFoodSprite then gives no sprite.
        return null;
    }
    public FoodInfo GetFood(string id)
    {
        // Throws if the id is not in the catalogue, or if this is called before the collection
        // callback has set Foods.
        return Foods.FoodDic[id];
    }
    
    public List<FoodInfo> GetFoods()
    {
        return Foods.Foods;
    }

    public Sprite GetSpriteOfFood(FoodInfo foodInfo)
    {
       return FoodAtlas.GetSprite(foodInfo.Thumbnail.SpriteName);
    }
    
    public Sprite GetLockedSpriteOfFood(FoodInfo foodInfo)
    {
        // Locked art is looked up by the thumbnail sprite name with "Locked" appended.
        return FoodAtlas.GetSprite(foodInfo.Thumbnail.SpriteName + "Locked");
    }
    public Sprite GetRandomUnlockedFoodSprite()
    {
        var food = GetRandomUnlockedFood();
        return food != null ? GetSpriteOfFood(food) : null;
    }
}
