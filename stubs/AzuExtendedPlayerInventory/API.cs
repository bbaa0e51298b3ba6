// Replacement of the AzuExtendedPlayerInventory mod's API, written from its callers in this project.
// The host says whether that mod is present; added slots are recorded for the host to read.
using System;
using System.Collections.Generic;

namespace AzuExtendedPlayerInventory
{
    public static class API
    {
        public sealed record Slot(string Name, Func<Player, ItemDrop.ItemData> GetItem, Func<ItemDrop.ItemData, bool> IsValid);

        private static readonly List<Slot> slots = new();

        public static bool Present { get; set; }
        public static IReadOnlyList<Slot> Slots => slots;

        public static bool IsLoaded() => Present;

        public static bool AddSlot(string slotName, Func<Player, ItemDrop.ItemData> getItem, Func<ItemDrop.ItemData, bool> isValid, int index = -1)
        {
            if (slots.Exists(s => s.Name == slotName)) return false;
            slots.Add(new Slot(slotName, getItem, isValid));
            return true;
        }
    }
}
