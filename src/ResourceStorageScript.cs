/*
 * Models stored resources. ResourceValue holds one amount with an optional cap and an active flag,
 * and AllResourceStorage groups five of them: energy, metal, ice, food and fuel. Adding reports
 * how much would not fit under the cap, and removing only succeeds when enough is stored. Each
 * Update keeps the amount between zero and the cap, or sets it to zero while the resource is
 * inactive.
 */
using UnityEngine;

[System.Serializable]
public class ResourceValue
{
    [SerializeField]
    private float Value;
    public bool IsActiveResource = true; //This is if the resource is able to have its value changed at all
    public bool IsTakeableResource = true; //If machine able to use it?
    [SerializeField]
    private float ValueCap = -1; //-1 = off

    public float GetValue()
    {
        return Value;
    }

    public void SetValue(float val)
    {
        Value = val;
    }

    public float GetValueCap()
    {
        return ValueCap;
    }

    public void SetValueCap(float valcap)
    {
        ValueCap = valcap;
    }

    /// <summary>
    /// Succeeds when Value is at least RemoveVal, and subtracts only when IsDoValueRemoval is true,
    /// so passing false only tests whether the amount is available. An inactive resource returns
    /// false.
    /// </summary>
    public bool TryRemoveValue(float RemoveVal, bool IsDoValueRemoval)
    {
        bool Successful = false;
        if (IsActiveResource)
        {
            if (Value >= RemoveVal)
            {
                Successful = true;
            }

            if (IsDoValueRemoval & Successful)
            {
                Value = Value - RemoveVal;
            }

            return Successful;
        }

        return false;
    }

    /// <summary>
    /// Returns the amount that does not fit. With Value 900, cap 1000 and 300 added, the leftover
    /// is 200 and, when applied, Value becomes 1000. Uncapped or fitting additions return 0, and an
    /// inactive resource returns the whole AddVal.
    /// </summary>
    public float TryAddValue(float AddVal, bool IsDoAddValue)
    {
        float Leftover = 0;
        if (IsActiveResource) //if resource type capable of being stored then run
        {
            if (ValueCap > 0)
            {
                Leftover = (Value + AddVal) - ValueCap;

                if (Leftover <= 0)
                {
                    Leftover = 0;
                }
            }

            if (IsDoAddValue) //isdoaddvalue true
            {
                Value = Value + AddVal;

                if (ValueCap > 0)
                {
                    if (Value >= ValueCap)
                    {
                        Value = ValueCap;
                    }
                }
            }

            return Leftover;
        }

        return AddVal; //Resource is Not able to be added to storage, return all AddVal.
    }

    /// <summary>
    /// Clamps each tick, so a value set below zero or above the cap through SetValue is corrected
    /// here.
    /// </summary>
    public void Update()
    {
        if (IsActiveResource)
        {
            if (Value <= 0.0f)
            {
                Value = 0.0f;
            }

            if (ValueCap > 0)
            {
                if (Value >= ValueCap)
                {
                    Value = ValueCap; //Cap basically set the storage value to 1000 or anything else
                }
            }
        }
        else
        {
            Value = 0.0f; //Once turned off auto reset value to 0
        }
    }
}


[System.Serializable]
public class AllResourceStorage
{
    public ResourceValue EnergyStorage;
    public ResourceValue MetalStorage;
    public ResourceValue IceStorage;
    public ResourceValue FoodStorage;
    public ResourceValue FuelStorage;

    /// <summary>
    /// Setting DoSetActiveResources in the inspector applies the five IS flags on the next Update,
    /// then clears itself.
    /// </summary>
    [Header("Debug Controls")]
    [SerializeField]
    bool DoSetActiveResources;

    [SerializeField]
    bool ISEnergy;

    [SerializeField]
    bool ISMetal;

    [SerializeField]
    bool ISIce;

    [SerializeField]
    bool ISFood;

    [SerializeField]
    bool ISFuel;

    /// <summary>
    /// Adds each of the five amounts from AllResourceIN to this storage. TempFlatAllResourceIn
    /// refers to the same object as AllResourceIN, so each leftover is written back into the
    /// caller's argument, which is then returned as the set of leftovers.
    /// </summary>
    public AllResourceStorage TryAddToAllStorageTypes(AllResourceStorage AllResourceIN)
    {
        AllResourceStorage AllResourceLeftover = new AllResourceStorage();
        AllResourceStorage TempFlatAllResourceIn = AllResourceIN;

        TempFlatAllResourceIn.EnergyStorage.SetValue(EnergyStorage.TryAddValue(AllResourceIN.EnergyStorage.GetValue(), true));
        TempFlatAllResourceIn.MetalStorage.SetValue(MetalStorage.TryAddValue(AllResourceIN.MetalStorage.GetValue(), true));
        TempFlatAllResourceIn.IceStorage.SetValue(IceStorage.TryAddValue(AllResourceIN.IceStorage.GetValue(), true));
        TempFlatAllResourceIn.FoodStorage.SetValue(FoodStorage.TryAddValue(AllResourceIN.FoodStorage.GetValue(), true));
        TempFlatAllResourceIn.FuelStorage.SetValue(FuelStorage.TryAddValue(AllResourceIN.FuelStorage.GetValue(), true));

        return TempFlatAllResourceIn;
    }

    public void OnStart()
    {
    }

    public void SetActiveResources(bool Energy, bool Metal, bool Ice, bool Food, bool Fuel)
    {
        EnergyStorage.IsActiveResource = Energy;
        MetalStorage.IsActiveResource = Metal;
        IceStorage.IsActiveResource = Ice;
        FoodStorage.IsActiveResource = Food;
        FuelStorage.IsActiveResource = Fuel;
    }

    public void Update()
    {
        if (DoSetActiveResources)
        {
            SetActiveResources(ISEnergy, ISMetal, ISIce, ISFood, ISFuel);
            DoSetActiveResources = false;
        }

        EnergyStorage.Update();
        MetalStorage.Update();
        IceStorage.Update();
        FoodStorage.Update();
        FuelStorage.Update();
    }
}
