/*
 * Asset type listing shipping methods, each with a display name, the number of days until delivery
 * and a price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "Shipping Methods Data", menuName = "Game Data/Shipping Methods Data")]
    public class ShippingMethodsData : ScriptableObject
    {
        public List<ShippingMethod> ShippingMethods = new List<ShippingMethod>();
    }

    [Serializable]
    public class ShippingMethod
    {
        public string MethodName;
        public int DaysToDelivery;
        public int PriceValue;
    }
}
