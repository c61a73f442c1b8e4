/*
 * Tests selling loot at the pawn shop, buying from shop offers, completing BlackBay sets and
 * trading shares. The loot tests build on LootScene.Build and run 0.6 s before acting. Offer and
 * Shop assemble a shop panel by hand, and Market puts a stock panel with one company on the player
 * rig. After each action the tests check money, item amounts, carried weight, saved SPrefs keys
 * and story progress. Some actions are repeated to show that a refused or spent action changes
 * nothing.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>The pawn shop, the item shop, the BlackBay market and the stock market.</summary>
public class ShopTests : EngineTest
{
    [Fact]
    public void InteractWithThePawnShopSellsLootForItsValue()
    {
        ItemID ring = null;
        Rig rig = LootScene.Build(r =>
        {
            // LootScene.Item takes the id, name, weight, value and amount held, as the weight and
            // money checks bear out: two rings of 0.5 weight and 299.6 value each.
            ring = LootScene.Item(r, 1, "ring", 0.5f, 299.6f, 2);
            LootScene.Target(r, "Shop_Interact");
        });
        Inventory inv = rig.PS.invScript;
        Engine.Run(0.6f);

        Engine.Tap(KeyCode.E);
        Assert.True(inv.isShop);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(inv.SellButton.activeSelf);
        Assert.Equal("299.6$", inv.SellValue.text);
        Assert.Equal("looks_good", inv.pawn_guy_words.text);
        // Each call sells one ring. 299.6 is shown as is but paid as 300, so two sales give 600
        // and leave no rings, no weight and no sell buttons.
        inv.Sell_Item_NewSystem();
        inv.Sell_Item_NewSystem();
        Assert.Equal(600, rig.PS.moneyAm);
        Assert.Equal(0, ring.item_amount);
        Assert.Equal(0f, rig.PS.currentWeight, 3);
        Assert.Empty(inv.buttons);

        Engine.Tap(KeyCode.Tab);
        Engine.Run(0.4f);
        Assert.False(inv.isShop);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// The cases place the broker's word bands: just over 1000 is great, exactly 1000 is good and
    /// 250 could be used. cant_sell picks one of two refusals, hackable asks for a hack first, and
    /// either one hides the sell button.
    /// </summary>
    [Theory]
    [InlineData(1000.5f, false, false, "damn_thats_great")]
    [InlineData(1000f, false, false, "good_stuff")]
    [InlineData(250f, false, false, "could_use_that")]
    [InlineData(300f, false, true, "first_hack_it")]
    [InlineData(300f, true, false, "no_thanks|wont_buy_this")]
    public void ThePawnBrokerJudgesTheValueAndRefusesSomeItems(float value, bool cantSell, bool hackable, string words)
    {
        ItemID ring = null;
        Rig rig = LootScene.Build(r => ring = LootScene.Item(r, 1, "ring", 0.5f, value, 1));
        ring.cant_sell = cantSell;
        ring.is_hackable = hackable;
        Engine.Run(0.6f);
        rig.PS.Pawn_Shop_Activate();
        Assert.Contains(rig.PS.invScript.pawn_guy_words.text, words.Split('|'));
        Assert.Equal(!cantSell && !hackable, rig.PS.invScript.SellButton.activeSelf);
    }

    [Fact]
    public void AHeavyItemLeftAtTheCounterIsSoldAndCleared()
    {
        ItemID statue = null;
        Pickupable heavy = null;
        RonsShop counter = null;
        Shop_Heavy_Trigger spot = null;
        Rig rig = LootScene.Build(r =>
        {
            // A weightless heavy item worth 800. Carrying its Pickupable to the counter trigger
            // shows the big-item sell prompt and blocks dropping it there.
            statue = LootScene.Item(r, 5, "statue", 0f, 800f, 1);
            statue.is_heavy = true;
            heavy = LootScene.Heavy(r, 5);
            counter = LootScene.Trigger<RonsShop>();
            spot = LootScene.Trigger<Shop_Heavy_Trigger>();
            spot.placedPos = new[] { spot.transform };
            LootScene.Target(r, "Shop_Interact");
        });
        Engine.Run(0.6f);
        heavy.PickUpHeavy();
        counter.transform.position = rig.PS.transform.position;
        Engine.Step(3);
        Assert.True(counter.SellBigItem.activeSelf);
        Assert.True(rig.PS.dropBigItemBlock);

        // Placing it on the shop spot hands it to the shop and frees the player's hands. Selling
        // it then pays 800, destroys the object (Unity's == null sees it as gone) and stores -1
        // under TrunkItem.
        spot.transform.position = rig.PS.transform.position;
        Engine.Step(3);
        Assert.True(statue.heavy_in_shop);
        Assert.False(rig.PS.isCarrying);
        Engine.Tap(KeyCode.E);
        Assert.Single(rig.PS.invScript.buttons);
        rig.PS.invScript.Sell_Item_NewSystem();
        Engine.Step();
        Assert.Equal(800, rig.PS.moneyAm);
        Assert.False(statue.heavy_in_shop);
        Assert.True(heavy == null);
        Assert.Equal(-1, SPrefs.GetInt("TrunkItem"));
    }

    /// <summary>A shop button for that item, locked behind a skill / story step when given.</summary>
    static Shop_Button Offer(Transform shop, int item, int skill = -1, int story = -1)
    {
        // story_required is set only for a story index of 0 or more, so the default -1 leaves the
        // story check off.
        Shop_Button b = new GameObject("Offer" + item).AddComponent<Shop_Button>();
        b.transform.SetParent(shop, false);
        b.shop_item_ID = item;
        b.required_skill_int = skill;
        b.story_required = story >= 0;
        b.required_story_int = story;
        b.shopManagerScript = shop.GetComponent<Shop_Manager>();
        return Wiring.Wire(b, "assigned_itemID", "preview_object_assign");
    }

    /// <summary>The shop panel, holding its buttons.</summary>
    static Shop_Manager Shop()
    {
        Shop_Manager shop = new GameObject("Shop").AddComponent<Shop_Manager>();
        // Offer parents each button to the shop's transform, so the shop is its own holder of
        // buttons.
        shop.holder_of_buttons = shop.transform;
        return Wiring.Wire(shop);
    }

    [Fact]
    public void BuyingTakesTheMoneyAddsTheItemAndAdvancesTheStory()
    {
        ItemID pick = null;
        Shop_Button offer = null;
        Shop_Manager shop = null;
        StoryManager story = null;
        Rig rig = LootScene.Build(r =>
        {
            pick = LootScene.Item(r, 1, "lockpick", 4f, 50f);
            shop = Shop();
            offer = Offer(shop.transform, 1);
            offer.advance_story_on_buy = true;
            offer.story_name = "buy_lockpick";
            story = LootScene.Story(r, 0, "buy_lockpick", "next");
        });
        // With 120 money, the first buy of the 50 lockpick leaves 70, one held, weight 4, and the
        // story moved from step 0 to 1.
        rig.PS.moneyAm = 120;
        Engine.Run(0.6f);
        Assert.Equal("50$", offer.value_txt.text);

        offer.Select_Button();
        Assert.Equal("lockpick", shop.item_name_txt.text);
        Assert.Equal("50$", shop.item_value_txt.text);
        Assert.True(pick.inventory_showcase_object.activeSelf);
        Assert.True(shop.Buy_Button.activeSelf);
        shop.Buy_Item();
        Engine.Step();
        Assert.Equal(1, pick.item_amount);
        Assert.Equal(70, rig.PS.moneyAm);
        Assert.Equal("70$", shop.current_money_txt.text);
        Assert.Equal(1, story.story);
        Assert.Equal(4f, rig.PS.currentWeight);

        // At 40 money the buy is refused. At 1000 with a 10 weight cap, the next buy reaches
        // weight 8 and 950 money; the one after would make 12, so it is refused too.
        rig.PS.moneyAm = 40;
        shop.Buy_Item();
        rig.PS.moneyAm = 1000;
        rig.PS.maxWeight = 10f;
        shop.Buy_Item();
        shop.Buy_Item();
        Assert.Equal(2, pick.item_amount);
        Assert.Equal(8f, rig.PS.currentWeight);
        Assert.Equal(950, rig.PS.moneyAm);
    }

    [Fact]
    public void OffersLockedBySkillOrStoryCannotBeBought()
    {
        Shop_Button storyLocked = null, skillLocked = null, open = null;
        Shop_Manager shop = null;
        LootScene.Build(r =>
        {
            LootScene.Item(r, 1, "drill", 1f, 0f);
            LootScene.Item(r, 2, "pda", 1f, 80f);
            shop = Shop();
            // Argument order is item, skill, story: item 1 locked at story step 1, item 2 behind
            // skill 3, and item 1 again needing skill 4 and story step 0.
            storyLocked = Offer(shop.transform, 1, -1, 1);
            skillLocked = Offer(shop.transform, 2, 3);
            open = Offer(shop.transform, 1, 4, 0);
            LootScene.Story(r, 1, "intro", "steal_car", "next");
        });
        // Skill 4 is marked held, so the third offer is open; item 1's value of 0 shows as free.
        SPrefs.SetInt("Skill_4", 1);
        Engine.Run(0.6f);
        Assert.True(storyLocked.lockedImg.enabled);
        Assert.False(storyLocked.value_txt.enabled);
        Assert.True(skillLocked.lockedImg.enabled);
        Assert.False(open.lockedImg.enabled);
        Assert.Equal("free", open.value_txt.text);

        storyLocked.Select_Button();
        Assert.True(shop.Cant_Buy.activeSelf);
        Assert.False(shop.Buy_Button.activeSelf);
        // The story-locked offer shows that step's name from the story list, marked in yellow; the
        // skill-locked one names the skill index.
        Assert.Equal("steal_car <color=yellow>[story]</color>", shop.Required_Pref_Txt.text);
        skillLocked.Select_Button();
        Assert.Equal("skill3", shop.Required_Pref_Txt.text);
        open.Select_Button();
        Assert.True(shop.Buy_Button.activeSelf);
        Assert.Equal("free", shop.item_value_txt.text);
    }

    [Fact]
    public void ABlackBaySetSellsOnceWhenEveryItemIsHeld()
    {
        ItemID ring = null, watch = null;
        BlackBay_Object listing = null;
        StoryManager story = null;
        Rig rig = LootScene.Build(r =>
        {
            // The set needs 2 rings and 1 watch. Rings are held at 2 but the watch at 0, so the
            // first look shows it missing.
            ring = LootScene.Item(r, 1, "ring", 0.5f, 10f, 2);
            watch = LootScene.Item(r, 2, "watch", 0.2f, 10f, 0);
            listing = Wiring.Wire(new GameObject("Set_Jewels").AddComponent<BlackBay_Object>());
            listing.value = 400;
            listing.on_sell_advance_story = true;
            listing.story_name = "sell_set";
            listing.holder_of_items.transform.SetParent(listing.transform, false);
            foreach (var (id, n) in new[] { (1, 2), (2, 1) })
            {
                BlackBay_Item need = new GameObject("Need" + id).AddComponent<BlackBay_Item>();
                need.transform.SetParent(listing.holder_of_items.transform, false);
                need.required_item_ID = id;
                need.required_amount = n;
                Wiring.Wire(need, "assigned_itemID");
            }
            r.GM.blackBayHolder = new GameObject("Market").transform;
            listing.transform.SetParent(r.GM.blackBayHolder, false);
            // The market starts inactive, and each activation below has the listing recheck the
            // player's items.
            r.GM.blackBayHolder.gameObject.SetActive(false);
            story = LootScene.Story(r, 0, "sell_set", "next");
        });
        Engine.Run(0.6f);
        GameObject market = rig.GM.blackBayHolder.gameObject;
        market.SetActive(true);
        Assert.False(listing.Sell_Button.activeSelf);
        Assert.True(listing.missing_items.activeSelf);
        Assert.Equal("ring (2x)", listing.holder_of_items.GetComponentInChildren<BlackBay_Item>().itemNameTxt.text);

        market.SetActive(false);
        rig.PS.AddItem(2);
        market.SetActive(true);
        Assert.True(listing.Sell_Button.activeSelf);
        // The second SellIt pays nothing more. Together they pay 400 once, use up both items and
        // their weight, save the key named after the listing object as 1, flag a save and advance
        // the story.
        listing.SellIt();
        listing.SellIt();
        Assert.Equal(400, rig.PS.moneyAm);
        Assert.Equal(0, ring.item_amount + watch.item_amount);
        Assert.Equal(0f, rig.PS.currentWeight, 3);
        Assert.True(listing.holder_of_items.GetComponentInChildren<BlackBay_Item>().cross_out.enabled);
        Assert.Equal(1, SPrefs.GetInt("Set_Jewels"));
        Assert.True(rig.Save.save_when_player_enabled);
        Assert.Equal(1, story.story);

        // Reopening the market after the sale hides the sold listing.
        market.SetActive(false);
        market.SetActive(true);
        Assert.False(listing.gameObject.activeSelf);
    }

    /// <summary>The player rig with a stock panel listing the company "Gugel".</summary>
    static StockManager Market(out StockCompany gugel)
    {
        // Rig.Player is built for its scene; the market and its single company are carried out of
        // the callback.
        StockManager market = null;
        StockCompany company = null;
        Rig.Player(r =>
        {
            market = Wiring.Wire(new GameObject("Stocks").AddComponent<StockManager>());
            company = Wiring.Wire(new GameObject("Gugel").AddComponent<StockCompany>());
            company.stockManager = market;
            market.allCompanies = new[] { company };
        });
        gugel = company;
        return market;
    }

    [Fact]
    public void BuyingAndSellingSharesMovesMoneyAndHoldings()
    {
        // At 74 a share with 500 money, 7 shares cost 518 and disable buying. 5 shares cost 370
        // and leave 130, which is also saved as Money.
        SPrefs.SetInt("Gugel_value", 74);
        StockManager market = Market(out StockCompany gugel);
        PlayerScript ps = Object.FindObjectOfType<PlayerScript>();
        ps.moneyAm = 500;
        Engine.Step();
        gugel.ClickStock();
        Assert.Equal("74$ (0%)", market.stockValueTxt.text);
        Assert.Equal("Player shares: 0 (0$)", market.playerSharesTxt.text);
        Assert.True(market.BuyObj.activeSelf);
        for (int i = 0; i < 7; i++) market.IncreaseBuy();
        Assert.False(market.buyButton.interactable);
        market.DecreaseBuy();
        market.DecreaseBuy();
        Assert.Equal("5 (370$)", market.buyTxt.text);
        Assert.True(market.buyButton.interactable);
        market.BuyShares();
        Assert.Equal(130, ps.moneyAm);
        Assert.Equal(130, SPrefs.GetInt("Money"));
        Assert.Equal(5, SPrefs.GetInt("Gugel_playershares"));
        Assert.Equal("Player shares: 5 (370$)", market.playerSharesTxt.text);
        Assert.True(market.SellObj.activeSelf);

        // Six shares exceed the 5 held, so selling is disabled until one is taken off; selling 5
        // at 74 returns 370, bringing money back to 500.
        for (int i = 0; i < 6; i++) market.IncreaseSell();
        Assert.False(market.sellButton.interactable);
        market.DecreaseSell();
        Assert.True(market.sellButton.interactable);
        market.SellShares();
        Assert.Equal(500, ps.moneyAm);
        Assert.Equal(0, SPrefs.GetInt("Gugel_playershares"));
        Assert.True(market.BuyObj.activeSelf);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void PricesChangeOnlyAfterALevelUpAsksForIt(int refresh, bool changes)
    {
        // With RefreshStock 1, the start raises the value above 8 and shows the up arrow. With 0
        // it leaves the value and shows the still mark. The flag is cleared either way.
        SPrefs.SetInt("Gugel_value", 8);
        SPrefs.SetInt("RefreshStock", refresh);
        Market(out StockCompany gugel);
        Engine.Step();
        Assert.Equal(changes, SPrefs.GetInt("Gugel_value") > 8);
        Assert.Equal(changes, gugel.valueUp.enabled);
        Assert.Equal(!changes, gugel.valueStill.enabled);
        Assert.Equal(0, SPrefs.GetInt("RefreshStock"));
    }
}
