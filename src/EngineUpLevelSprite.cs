/*
 * Engine upgrade button on the car select screen for the selected car's three engine tiers, drawn
 * with the sprites "v6", "v8" and "v12". Fresh reloads cardata from the selected car and redraws
 * both this button and the three-entry ModuleBroad panel. Pressing the button shows the panel, and
 * tapping an entry buys or installs that tier, changing the shared CarData and Main's money before
 * asking selectpage to refresh its list. Fresh must run before any tap, because the tap handlers
 * read the cardata it sets.
 */
using System.Linq;
using UnityEngine;

public class EngineUpLevelSprite : UpLevelSpriteCtrl
{
	public ModuleBroad broad;

	private CarData cardata;

	public CarSelectCtrl selectpage;

	/// <summary>
	/// The loop is bounded by engineLevelUnlock.Length but uses the same i on broad.list and on the
	/// other cardata arrays, so those must be at least as long. Unlocked tiers become selectable
	/// with their name and "Tap to setup". Locked tiers show their price and a lock. A locked tier
	/// is highlighted when the previous tier is owned and money strictly exceeds its price, and
	/// that highlight also lights this button's background if the car itself is unlocked.
	/// </summary>
	private void FreashModule()
	{
		this.broad.list[0].SetImage(this.image.Collection, "v6", 5f);
		this.broad.list[1].SetImage(this.image.Collection, "v8", 5f);
		this.broad.list[2].SetImage(this.image.Collection, "v12", 5f);
		for (int i = 0; i < this.cardata.engineLevelUnlock.Length; i++)
		{
			if (this.cardata.engineLevelUnlock[i])
			{
				this.broad.list[i].SetNoActive(false);
				this.broad.list[i].infoText.Text = this.cardata.engineLevelName[i];
				this.broad.list[i].uptran.localScale = new Vector3(0f, 0f, 0f);
				this.broad.list[i].lockMoneyText.Text = string.Empty;
				this.broad.list[i].titleText.Text = "Tap to setup";
				this.broad.list[i].suo.transform.localScale = new Vector3(0f, 0f, 0f);
			}
			else
			{
				this.broad.list[i].SetLock();
				this.broad.list[i].lockMoneyText.Text = string.Concat("$", Main.ReturnMoneytxt(this.cardata.engineLevelMoney[i]));
				this.broad.list[i].infoText.Text = this.cardata.engineLevelName[i];
				this.broad.list[i].uptran.localScale = new Vector3(0f, 0f, 0f);
				// Example: with tier 1 owned, tier 2 priced 5000 and money exactly 5000, the
				// strict comparison fails and no highlight is shown.
				if (this.cardata.engineLevelUnlock[i - 1] && Main.GetSingle().money > this.cardata.engineLevelMoney[i])
				{
					this.broad.list[i].SetOutLineLightColor();
					if (this.cardata.isUnlock)
					{
						this.SetBgLight();
					}
				}
			}
		}
		// Marking the installed tier after the loop overrides whatever state the loop gave that
		// entry.
		this.broad.list[this.cardata.nowengineLevel].SetActive(true);
		this.broad.list[this.cardata.nowengineLevel].titleText.Text = "Full";
	}

	/// <summary>
	/// The button shows the installed tier's sprite and the price of the first locked tier among 1
	/// and 2, checked in that order, or "Full" when both are owned. Tier 0 is never priced here.
	/// </summary>
	public override void Fresh()
	{
		this.cardata = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;
		switch (this.cardata.nowengineLevel)
		{
			case 0:
			{
				this.SetImage(this.image.Collection, "v6", 5f);
				break;
			}
			case 1:
			{
				this.SetImage(this.image.Collection, "v8", 5f);
				break;
			}
			case 2:
			{
				this.SetImage(this.image.Collection, "v12", 5f);
				break;
			}
		}
		if (!this.cardata.engineLevelUnlock[1])
		{
			this.SetMoneyText(string.Concat("$", Main.ReturnMoneytxt(this.cardata.engineLevelMoney[1])));
		}
		else if (!this.cardata.engineLevelUnlock[2])
		{
			this.SetMoneyText(string.Concat("$", Main.ReturnMoneytxt(this.cardata.engineLevelMoney[2])));
		}
		else
		{
			this.SetMoneyText("Full");
		}
		this.SetLevel(this.cardata.nowengineLevel);
		this.SetBgNomral();
		this.FreashModule();
	}

	/// <summary>
	/// Only shows the panel; Start parks it far below the screen at y = -10000.
	/// </summary>
	private void OnDown(tk2dButton evt)
	{
		this.broad.Show();
	}

	/// <summary>
	/// In story or endless mode, tapping a locked tier buys and installs it when money is at least
	/// its price, and otherwise shows NeedMoreCash; tapping an owned tier just installs it. In
	/// championship mode the installed tier's price is refunded and the new price charged. The swap
	/// is allowed only when refund plus money strictly exceeds the new price, and every tier except
	/// 0 and the chosen one is relocked.
	/// </summary>
	private void OnTap0(tk2dButton evt)
	{
		if (Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			if (!this.cardata.engineLevelUnlock[0])
			{
				if (Main.GetSingle().money < this.cardata.engineLevelMoney[0])
				{
					NeedMoreCash.Show();
				}
				else
				{
					Main.GetSingle().money -= this.cardata.engineLevelMoney[0];
					this.cardata.nowengineLevel = 0;
					this.cardata.engineLevelUnlock[0] = true;
					Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
					Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
				}
			}
			else
			{
				this.cardata.nowengineLevel = 0;
				Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
			}
		}
		// Example: tier 1 installed at 2000, money 500, tier 0 at 1000. Since 2000 + 500 > 1000,
		// money becomes 500 + 2000 - 1000 = 1500, and tiers 1 and 2 are relocked.
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP && this.cardata.engineLevelMoney[this.cardata.nowengineLevel] + Main.GetSingle().money > this.cardata.engineLevelMoney[0])
		{
			this.cardata.engineLevelUnlock[0] = true;
			this.cardata.engineLevelUnlock[1] = false;
			this.cardata.engineLevelUnlock[2] = false;
			// The refund has to read nowengineLevel before it is reassigned two lines below.
			Main.GetSingle().money += this.cardata.engineLevelMoney[this.cardata.nowengineLevel];
			Main.GetSingle().money -= this.cardata.engineLevelMoney[0];
			this.cardata.nowengineLevel = 0;
			this.cardata.engineLevelUnlock[0] = true;
			Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
			Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
		}
		this.selectpage.FreshList();
	}

	/// <summary>
	/// Same flow as OnTap0, applied to tier 1.
	/// </summary>
	private void OnTap1(tk2dButton evt)
	{
		if (Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			if (!this.cardata.engineLevelUnlock[1])
			{
				if (Main.GetSingle().money < this.cardata.engineLevelMoney[1])
				{
					NeedMoreCash.Show();
				}
				else
				{
					Main.GetSingle().money -= this.cardata.engineLevelMoney[1];
					this.cardata.nowengineLevel = 1;
					this.cardata.engineLevelUnlock[1] = true;
					Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
					Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
				}
			}
			else
			{
				this.cardata.nowengineLevel = 1;
				Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
			}
		}
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP && this.cardata.engineLevelMoney[this.cardata.nowengineLevel] + Main.GetSingle().money > this.cardata.engineLevelMoney[1])
		{
			this.cardata.engineLevelUnlock[0] = true;
			this.cardata.engineLevelUnlock[1] = false;
			this.cardata.engineLevelUnlock[2] = false;
			Main.GetSingle().money += this.cardata.engineLevelMoney[this.cardata.nowengineLevel];
			Main.GetSingle().money -= this.cardata.engineLevelMoney[1];
			this.cardata.nowengineLevel = 1;
			this.cardata.engineLevelUnlock[1] = true;
			Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
			Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
		}
		this.selectpage.FreshList();
	}

	/// <summary>
	/// Same flow for tier 2, except that in story or endless mode a locked tier 2 can be bought
	/// only once tier 1 is owned.
	/// </summary>
	private void OnTap2(tk2dButton evt)
	{
		if (Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			if (!this.cardata.engineLevelUnlock[2])
			{
				// Returns silently, which also skips the selectpage refresh.
				if (!this.cardata.engineLevelUnlock[1])
				{
					return;
				}
				if (Main.GetSingle().money < this.cardata.engineLevelMoney[2])
				{
					NeedMoreCash.Show();
				}
				else
				{
					Main.GetSingle().money -= this.cardata.engineLevelMoney[2];
					this.cardata.nowengineLevel = 2;
					this.cardata.engineLevelUnlock[2] = true;
					Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
					Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
				}
			}
			else
			{
				this.cardata.nowengineLevel = 2;
				Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
			}
		}
		// Example: from tier 0 priced 0 with money 3000 and tier 2 at 3000, 0 + 3000 > 3000 is
		// false, so nothing changes.
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP && this.cardata.engineLevelMoney[this.cardata.nowengineLevel] + Main.GetSingle().money > this.cardata.engineLevelMoney[2])
		{
			this.cardata.engineLevelUnlock[0] = true;
			this.cardata.engineLevelUnlock[1] = false;
			this.cardata.engineLevelUnlock[2] = false;
			Main.GetSingle().money += this.cardata.engineLevelMoney[this.cardata.nowengineLevel];
			Main.GetSingle().money -= this.cardata.engineLevelMoney[2];
			this.cardata.nowengineLevel = 2;
			this.cardata.engineLevelUnlock[2] = true;
			Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
			Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
		}
		this.selectpage.FreshList();
	}

	/// <summary>
	/// Wires the button to OnDown and panel entries 0, 1 and 2 to OnTap0, OnTap1 and OnTap2.
	/// </summary>
	private void Start()
	{
		base.GetComponent<tk2dButton>().ButtonDownEvent += this.OnDown;
		this.broad.transform.localPosition = new Vector3(0f, -10000f, 0f);
		this.broad.list[0].GetComponent<tk2dButton>().ButtonPressedEvent += this.OnTap0;
		this.broad.list[1].GetComponent<tk2dButton>().ButtonPressedEvent += this.OnTap1;
		this.broad.list[2].GetComponent<tk2dButton>().ButtonPressedEvent += this.OnTap2;
	}
}
