/*
 * Serializable data shapes: goods grouped by category, a shelf slot that pairs an item with its
 * placed object, and a bill with its cost, type, days to pay, invoice id and expiry flag.
 */
using System;
using System.Collections.Generic;
using Game.ItemsManager;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class GoodsCategoryStruct
    {
        public GoodsCategory GoodsCategory;
        public List<GoodsItem> CategoryGoods = new List<GoodsItem>();
    }

    [Serializable]
    public struct ShelfStruct : IEquatable<ShelfStruct>
    {
        public Item ShelfItem;
        public GameObject ShelfItemGO;

        /// <summary>
        /// Equality is by reference on both fields, so two slots are equal only when they hold the
        /// same item instance and the same object.
        /// </summary>
        public bool Equals(ShelfStruct other) =>
            ReferenceEquals(ShelfItem, other.ShelfItem) && ReferenceEquals(ShelfItemGO, other.ShelfItemGO);

        public override bool Equals(object obj) => obj is ShelfStruct other && Equals(other);

        /// <summary>
        /// Combines the same two fields that Equals compares, so equal slots get equal hash codes.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(ShelfItem, ShelfItemGO);
    }

    [Serializable]
    public struct BillStruct
    {
        public int Cost;
        public BillType BillType;
        public int DaysToPay;
        public int InvoiceID;
        public bool IsBillExpired;
    }
}
