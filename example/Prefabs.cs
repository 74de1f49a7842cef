// The prefabs that the scripts load with Resources.Load, with the children they look up.
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Registers a builder for each prefab path, so that Resources.Load of that path gets an object
/// tree made in code with Build's Make and Add helpers instead of a prefab asset. Each builder
/// makes a root named after the last part of its path, adds its components, parents its children
/// under the root's transform and returns the root.
/// </summary>
static class Prefabs
{
    /// <summary>
    /// Needs to run before any script loads one of these paths, because the paths exist only once
    /// they are registered.
    /// </summary>
    public static void Register()
    {
        Resources.RegisterPrefab("Prefabs/ShopItem", () =>
        {
            GameObject item = Make("ShopItem");
            item.Add<ShopItem>();
            Make("Sprite", item.transform).Add<Image>();
            // The button is kept in a variable because its Text child goes under the button, not
            // under the item.
            GameObject buy = Make("BuyButton", item.transform);
            buy.Add<Button>();
            Make("Text", buy.transform).Add<Text>();
            Make("EquipButton", item.transform).Add<Button>();
            return item;
        });
        Resources.RegisterPrefab("Prefabs/LevelButton", () =>
        {
            GameObject button = Make("LevelButton");
            button.Add<Button>();
            button.Add<ChooseLevelButton>();
            Make("Text", button.transform).Add<Text>();
            Make("Image", button.transform).Add<Image>();
            return button;
        });
        Resources.RegisterPrefab("Prefabs/LeaderboardUserRow", () =>
        {
            GameObject row = Make("LeaderboardUserRow");
            row.Add<Image>();
            Make("Score", row.transform).Add<Text>();
            Make("Players", row.transform).Add<Text>();
            // This is the only Text whose content is set here.
            Make("You", row.transform).Add<Text>(x => x.text = "YOU");
            Make("Marker", row.transform).Add<Image>();
            return row;
        });
        Resources.RegisterPrefab("Prefabs/Coin", () =>
        {
            GameObject coin = Make("Coin");
            coin.Add<SpriteRenderer>();
            // A trigger collider lets Coin's OnTriggerEnter2D see the player without the coin
            // pushing it.
            coin.Add<CircleCollider2D>(c => c.isTrigger = true);
            coin.Add<Coin>();
            return coin;
        });
        Resources.RegisterPrefab("Prefabs/Fragmentation", () =>
        {
            GameObject fragmentation = Make("Fragmentation");
            // The root has no children here; the fragments appear only when
            // Explodable.fragmentInEditor runs.
            fragmentation.Add<Explodable>();
            return fragmentation;
        });
        Resources.RegisterPrefab("Prefabs/PathBreakNode", () =>
        {
            GameObject node = Make("PathBreakNode");
            node.Add<SpriteRenderer>();
            return node;
        });
    }
}
