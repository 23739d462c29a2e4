/*
 * Holds one sale offer in public fields and exposes them read-only through ISale. InApp,
 * FeaturedSpinImage and FeaturedCharacter have no backing field and stay null until other code
 * assigns them, while in_app, featured_spin and featured_character hold only the ids or names.
 * Every array starts empty, so an offer without them reports no rewards and no filled warehouses.
 */
using System;
using UnityEngine;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Zombies.Model.Characters;

namespace zaltanix.inapp
{
    public class Sale : ISale
    {
        public string id;
        public string in_app;
        public string title_key;
        public string description_key;
        public int previous_price_bonus;
        public float previous_price;
        public string featured_spin;
        public string featured_spin_name_key;
        public string featured_character;
        public string[] resources = new string[ 0 ];
        /// <summary>
        /// Paired by index with resources, which alone sets ResourceRewardCount; an index past the
        /// end of amounts throws in GetResourceAmount.
        /// </summary>
        public int[] amounts = new int[ 0 ];
        public string[] fills = new string[ 0 ];
        public int start_time;
        public int end_time;
        public float variance;
        public float[] increases = new float[ 0 ];
        public int max_purchases;

        public string Id => id;
        public string InAppId => in_app;
        public InAppStaticModel InApp { get; set; }
        public string TitleKey => title_key;
        public string DescriptionKey => description_key;
        public int PreviousPriceBonus => previous_price_bonus;
        public float PreviousPrice => previous_price;
        public Sprite FeaturedSpinImage { get; set; }
        public string FeaturedSpinImageName => featured_spin;
        public string FeaturedSpinNameKey => featured_spin_name_key;
        public CharacterStaticModel FeaturedCharacter { get; set; }
        public int ResourceRewardCount => resources.Length;
        public int StartTime => start_time;
        public int EndTime => end_time;
        public float Variance => variance;
        public float[] Increases => increases;
        public int MaxPurchases => max_purchases;

        public string GetResourceName( int index )
        {
            return resources[ index ];
        }

        public int GetResourceAmount( int index )
        {
            return amounts[ index ];
        }

        public bool IsWarehouseFilled( string resourceId )
        {
            // Exact, case-sensitive match of the whole id against fills; IndexOf gives -1 when it
            // is absent.
            return Array.IndexOf( fills, resourceId ) >= 0;
        }
    }
}
