// Issue 3: the inventory example, built as its scene would be.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds by hand the objects the example scene would hold, runs the engine so their components
/// start, then drives the slots with clicks.
/// </summary>
public class InventoryTests
{
    [Fact]
    public void TheExampleEquipsAtStartSwapsThroughItsSlotsAndEquipsARandomItem()
    {
        Game.Fresh();
        var model = new GameObject("Sword Model");
        // The model is registered under a resource path, so loading "Inventory/Sword" gives this
        // object; the hand later holds a copy whose name starts with its name.
        EngineHost.RegisterResource("Inventory/Sword", model);
        new GameObject("Database").AddComponent<InvDatabase>().items = new List<InvBaseItem>
        {
            new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, attachment = model },
            new InvBaseItem { id16 = 2, name = "Shield", slot = InvBaseItem.Slot.Shield },
        };
        var character = new GameObject("Character");
        var hand = new GameObject("Hand").AddComponent<InvAttachmentPoint>();
        hand.slot = InvBaseItem.Slot.Weapon;
        hand.transform.parent = character.transform;
        // Ids 1 and 2 are the sword and the shield above. Once the component has equipped them it
        // is gone from the character, as checked below.
        character.AddComponent<EquipItems>().itemIDs = new[] { 1, 2 };
        var weaponSlot = Slot<UIEquipmentSlot>("Weapon Slot");
        weaponSlot.slot = InvBaseItem.Slot.Weapon;
        var storage = new GameObject("Storage").AddComponent<UIItemStorage>();
        storage.maxItemCount = 2;
        storage.template = Slot<UIStorageSlot>("Storage Slot").gameObject;
        // The storage slot template is also registered as a resource under its own path, next to
        // being set on the storage.
        EngineHost.RegisterResource("Inventory/Storage Slot", storage.template);
        var random = new GameObject("Random Item").AddComponent<EquipRandomItem>();
        // Two frames let the components run their start-up before anything is checked.
        EngineHost.Run(2);

        // The equipment only exists after EquipItems has run, so it is handed to the weapon slot
        // and the random-item button here rather than before.
        var equipment = weaponSlot.equipment = random.equipment = character.GetComponent<InvEquipment>();
        Assert.Null(character.GetComponent<EquipItems>());
        Assert.Equal("Shield", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
        Assert.StartsWith("Sword Model", hand.transform.GetChild(0).name);
        // Labels are updated on a later frame, so one more step comes before the label is read.
        EngineHost.Step();
        Assert.EndsWith(" Sword", weaponSlot.label.text);

        var stored = storage.GetComponentsInChildren<UIStorageSlot>()[1];
        UICamera.Click(weaponSlot.gameObject);
        // Clicking the weapon slot picks the sword up, and clicking storage slot 1 drops it there.
        // The weapon slot then shows "empty", the hand holds no model, and storage item 1 is the
        // sword.
        UICamera.Click(stored.gameObject);
        EngineHost.Step();
        Assert.Equal(("empty", 0, "Sword"), (weaponSlot.label.text, hand.transform.childCount, storage.GetItem(1).baseItem.name));
        Assert.EndsWith(" Sword", stored.label.text);

        // With the shield removed and the sword in storage, both slots are empty, so exactly one
        // being filled after the click shows that one random item was equipped.
        equipment.Replace(InvBaseItem.Slot.Shield, null);
        UICamera.Click(random.gameObject);
        Assert.Single(new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield }, s => equipment.GetItem(s) != null);
    }

    /// <summary>
    /// Each slot gets a child label set to "empty", the text the swap check expects once a slot is
    /// cleared.
    /// </summary>
    static T Slot<T>(string name) where T : UIItemSlot
    {
        var slot = new GameObject(name).AddComponent<T>();
        slot.label = new GameObject("Label").AddComponent<UILabel>();
        slot.label.transform.parent = slot.transform;
        slot.label.text = "empty";
        return slot;
    }
}
