using System;
using System.Linq;
using Adunion;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;
using Swift.Purchaser;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    [Collection("Scene")]
    public class MonetisationTests
    {
        private readonly ITestOutputHelper _out;
        public MonetisationTests(ITestOutputHelper o)
        {
            _out = o;
            SceneFixture.Start();
        }

        [Fact]
        public void Explore()
        {
            _out.WriteLine("int " + Adunion4Unity.InterstitialsShown + " step " + TutorialData.Data.Step);
            Window.Get<GamePlayWindow>().InappsButton.onClick.Invoke();
            var shop = Window.Get<InappShopWindowPanel>();
            _out.WriteLine("shown " + shop.IsShown + " items " + string.Join(",", shop.Items.Select(i => i.Item.Id + ":" + i.gameObject.activeSelf)));
            var gems = ShopManager.Instance.Gems;
            shop.Items[1].OnBuyClick();
            _out.WriteLine("gems " + gems + " -> " + ShopManager.Instance.Gems);
            shop.Items[3].OnBuyClick();
            _out.WriteLine("ads " + AdsData.Data.adsDisabled);
            shop.Hide(); shop.Show();
            _out.WriteLine("items " + string.Join(",", shop.Items.Select(i => i.Item.Id + ":" + i.gameObject.activeSelf)));
            foreach (var e in PlayerLoop.Exceptions) _out.WriteLine(e.ToString());
            SceneFixture.Restart();
            _out.WriteLine("after restart ads " + AdsData.Data.adsDisabled + " int " + Adunion4Unity.InterstitialsShown);
            foreach (var e in PlayerLoop.Exceptions) _out.WriteLine(e.ToString());
        }
    }
}
