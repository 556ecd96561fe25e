/*
 * Generic ScriptableObject that holds shop items of one category in two arrays, a main list and an
 * extended list. GetItem searches the main list before the extended one, and the random-id helpers
 * pick uniformly from either array. The dictionary builders check each entry and key it by
 * identifier id. These checks run only when a dictionary is requested, so GetItem and the random
 * helpers work on unchecked data.
 */
using Assets.Battle_Royale.Scripts.Common.Item;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.GameData
{
    [CreateAssetMenu(fileName = "ShopItemConfig", menuName = "Battle Royale Settings/ShopItem Config", order = 5)]
    public class ShopItemConfig<T> : ScriptableObject where T : ShopItem
    {
        public ItemCategory category;
        public T[] items;
        public T[] itemsExtended;

        /// <summary>
        /// Returns the first match by id in items and falls back to itemsExtended. An id present in
        /// both arrays resolves to the main entry, and an id in neither returns null.
        /// </summary>
        public T GetItem(int id)
        {
            var itemToReturn = items.FirstOrDefault(a => a.identifier.id == id);

            if(itemToReturn == null)
            {
                itemToReturn = itemsExtended.FirstOrDefault(a=>a.identifier.id == id);
            }
            
            return itemToReturn;
        }

        /// <summary>
        /// Virtual, so a subclass can change which items form the main dictionary; the extended
        /// variant cannot be overridden.
        /// </summary>
        public virtual Dictionary<int, T> GetItemsDictionary()
        {
            return ConvertToDictionary(items);
        }

        public Dictionary<int, T> GetExtendedItemsDictionary()
        {
            return ConvertToDictionary(itemsExtended);
        }

        /// <summary>
        /// Unity's int Range excludes its maximum, so with 4 items idx is 0 to 3. An empty array
        /// makes Range return 0, and the indexing then throws.
        /// </summary>
        public int GetRandomExtendedItemId()
        {
            var idx = UnityEngine.Random.Range(0, itemsExtended.Length);

            return itemsExtended[idx].identifier.id;
        }

        public int GetRandomItemId()
        {
            var idx = UnityEngine.Random.Range(0, items.Length);

            return items[idx].identifier.id;
        }

        /// <summary>
        /// Builds an id-keyed dictionary and throws UnityException at the first item that has an
        /// empty name, a category other than this config's, or an id already added, checked in that
        /// order. A null array only logs an error and returns an empty dictionary.
        /// </summary>
        protected Dictionary<int, T> ConvertToDictionary(T[] itemsToConvert)
        {
            Dictionary<int, T> newItems = new Dictionary<int, T>();

            if (itemsToConvert == null)
            {
                Debug.LogError("no items to convert");
                return newItems;
            }
            
            for (int i = 0; i < itemsToConvert.Length; i++)
            {
                if (string.IsNullOrEmpty(itemsToConvert[i].name))
                    throw new UnityException($"Item {itemsToConvert[i].identifier.category} {itemsToConvert[i].identifier.id} Name Is Empty");

                if (itemsToConvert[i].identifier.category != category)
                    throw new UnityException($"Item {itemsToConvert[i].name} category is not {category}!");

                // Checked explicitly so the exception names the duplicate id and category, instead
                // of the generic ArgumentException that Dictionary.Add would throw.
                if (newItems.ContainsKey(itemsToConvert[i].identifier.id))
                    throw new UnityException($"Duplicate item Id \"{itemsToConvert[i].identifier.id}\" in category {category}");

                newItems.Add(itemsToConvert[i].identifier.id, itemsToConvert[i]);
            }

            return newItems;
        }
    }
}
