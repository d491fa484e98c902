/*
 * Checks that the download button replaces a manager's rows with a CSV served by a local HTTP
 * listener, and keeps the old rows when a download fails. The constructor starts the listener on a
 * free loopback port, registers the URL template the button reads, and wires the button's private
 * fields to fresh objects. Serve queues one answer, Click presses the button and runs frames until
 * the info text leaves "downloading...", and Dispose closes the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Example;
using GalaxyMerge.Managers;
using GalaxyMerge.View.UI;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Scene")]
    public class DownloadTests : IDisposable
    {
        private readonly HttpListener _server = new HttpListener();
        private readonly TimewarpConfigManager _manager = ScriptableObject.CreateInstance<TimewarpConfigManager>();
        private readonly DownloadButton _button;
        private readonly TextMeshProUGUI _info;

        public DownloadTests()
        {
            SceneFixture.Reset();

            // Binding to port 0 lets the system pick a free port, which is read back and released
            // for the HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server.Prefixes.Add($"http://127.0.0.1:{port}/");
            _server.Start();
            // The doubled braces leave a literal {0} in the template, to be filled with the
            // manager's name.
            Resources.Register("Settings/SheetDownload", new TextAsset($"http://127.0.0.1:{port}/{{0}}.csv"));

            // This name makes the requested path /TimewarpConfigManager.csv, the one Serve
            // answers.
            _manager.name = "TimewarpConfigManager";
            var go = new GameObject("DownloadButton");
            _button = go.AddComponent<DownloadButton>();
            _info = new GameObject("Info").AddComponent<TextMeshProUGUI>();
            Scene.Set(_button, "_loadingImg", new GameObject("Loading").transform);
            Scene.Set(_button, "_successImg", new GameObject("Success").transform);
            Scene.Set(_button, "_errorImg", new GameObject("Error").transform);
            Scene.Set(_button, "_downloadable", _manager);
            Scene.Set(_button, "_infoText", _info);
            // One frame lets the new button initialize before the first click.
            PlayerLoop.Frame();
        }

        public void Dispose()
        {
            _server.Close();
        }

        [Fact]
        public void DownloadReplacesTheRowsAndFailuresKeepThem()
        {
            // The quoted Name cell holds a comma and doubled quotes; w2's empty Icon cell is
            // allowed.
            Serve("Id,Name,Price,Hours,Icon\nw1,\"One hour, \"\"fast\"\"\",5,1,Icons/Warp\nw2,Two,9,0.5,\n");
            Click();
            Assert.Equal("success!", _info.text);
            Assert.Equal(2, _manager.Items.Count);
            Assert.Equal("One hour, \"fast\"", _manager.GetById("w1").Name);
            Assert.Equal(0.5f, _manager.GetById("w2").Hours);
            Assert.Equal("Warp", _manager.GetById("w1").Icon.name);

            // An unparsable cell, then an unreachable address: both keep the rows.
            Serve("Id,Price\nw3,cheap\n");
            Click();
            Assert.Equal("error..", _info.text);
            _server.Stop();
            Click();
            Assert.Equal("error..", _info.text);
            Assert.Equal(new[] { "w1", "w2" }, _manager.Items.ConvertAll(item => item.Id));
            Assert.Empty(PlayerLoop.Exceptions);
        }

        /// <summary>
        /// Answers the next request: the sheet at the manager's name, 404 elsewhere.
        /// </summary>
        private void Serve(string csv)
        {
            // GetContextAsync accepts a single request, so each Click needs its own Serve; the
            // reply is written on a thread-pool thread.
            _server.GetContextAsync().ContinueWith(task =>
            {
                var response = task.Result.Response;
                if (task.Result.Request.Url.AbsolutePath == "/TimewarpConfigManager.csv")
                {
                    var body = Encoding.UTF8.GetBytes(csv);
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    response.StatusCode = 404;
                }

                response.Close();
            });
        }

        private void Click()
        {
            _button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
            Assert.Equal("downloading...", _info.text);
            var deadline = DateTime.UtcNow.AddSeconds(10);
            // With a bound of int.MaxValue, the ten-second wall-clock deadline ends the wait; a
            // timeout surfaces in the assertions after Click.
            PlayerLoop.RunUntil(() => _info.text != "downloading..." || DateTime.UtcNow > deadline, int.MaxValue);
        }
    }
}
