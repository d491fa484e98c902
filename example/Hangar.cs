using System.Collections.Generic;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Controllers;
using GalaxyMerge.Utils;
using SwiftMerger;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the hangar part of the scene under root, whose camera it lays out against: the merge
    /// board (CameraAnchor / Merger with its slots and buy button), the anchor of the fighting
    /// aircraft and the AircraftController with one aircraft prefab per level under the inactive
    /// AircraftPrefabs holder.
    /// </summary>
    public static class Hangar
    {
        private const int LevelCount = 15;
        private const int Columns = 4;
        private const int Rows = 3;

        public static void Build(Transform root)
        {
            // The board sits at the bottom of the camera's view, where its CameraAnchor puts it; the
            // merge area slides it from there (ManualFlightController).
            var camera = root.GetComponentInChildren<Camera>(true);
            var view = camera.transform.position;
            var boardAnchor = Scene.Add<CameraAnchor>("CameraAnchor", root);
            // An orthographic size is half the view's height, so with size 8 and the camera at y 0
            // the board's anchor sits at y -8, the view's bottom edge.
            boardAnchor.transform.position = new Vector3(view.x, view.y - camera.orthographicSize, 0f);
            Scene.Set(boardAnchor, "_anchor", new Vector2(0.5f, 0f));

            var board = Scene.Add<Transform>("Merger", boardAnchor.transform);
            var slots = new List<Transform>();
            for (var row = 0; row < Rows; row++)
            {
                for (var column = 0; column < Columns; column++)
                {
                    var slot = Scene.Add<Transform>("Slot" + slots.Count, board);
                    // Centres the 4 columns at x -1.8, -0.6, 0.6 and 1.8, 1.2 apart; row 0 is the
                    // top row at y 3 and row 2 the bottom at y 1. Slots are named Slot0 to Slot11
                    // in row-major order.
                    slot.localPosition = new Vector3((column - (Columns - 1) / 2f) * 1.2f, Rows - row, 0f);
                    slots.Add(slot);
                }
            }

            var buyButton = Scene.Add<Button>("BuyButton", board);
            buyButton.targetGraphic = buyButton.gameObject.AddComponent<Image>();

            // Beside the bottom row, where a dragged aircraft is sold.
            var sellZone = Scene.Add<Transform>("SellZone", board);
            // (4 + 1) / 2 * 1.2 = 3.0, one column step right of the last column at 1.8, at the
            // bottom row's height of 1.
            sellZone.localPosition = new Vector3((Columns + 1) / 2f * 1.2f, 1f, 0f);

            var merger = board.gameObject.AddComponent<MergeController>();
            Scene.Set(merger, "_slots", slots);
            Scene.Set(merger, "_buyButton", buyButton);
            Scene.Set(merger, "_sellZone", sellZone);

            // Where the fighting aircraft line up, above the board.
            var formation = Scene.Add<CameraAnchor>("AircraftFormation", root);
            formation.transform.position = new Vector3(view.x, view.y, 0f);
            Scene.Set(formation, "_anchor", new Vector2(0.5f, 0.5f));

            var holder = Scene.Add<Transform>("AircraftPrefabs", root);
            // Kept inactive so the prefab aircraft never run Update and never fly or fire
            // themselves.
            holder.gameObject.SetActive(false);
            var prefabs = new List<AircraftBehaviour>();
            // Levels run from 1 to 15, so a level's prefab is at index level - 1.
            for (var level = 1; level <= LevelCount; level++)
            {
                prefabs.Add(CreatePrefab(level, holder));
            }

            var controller = Scene.Add<AircraftController>("AircraftController", root);
            Scene.Set(controller, "_cameraAnchor", formation);
            Scene.Set(controller, "_prefabs", prefabs);
            // A runtime listener, added once the controller exists, since the button is created
            // before it.
            buyButton.onClick.AddListener(controller.OnBuyClick);
        }

        private static AircraftBehaviour CreatePrefab(int level, Transform holder)
        {
            var prefab = Scene.Add<SpriteRenderer>("Aircraft" + level, holder).gameObject;
            var ghost = Scene.Add<SpriteRenderer>("Ghost", prefab.transform).gameObject;
            // Both ghost and box start hidden, so a new aircraft is unboxed until
            // SetBoxActive(true).
            ghost.SetActive(false);
            var box = Scene.Add<SpriteRenderer>("Box", prefab.transform).gameObject;
            box.SetActive(false);

            var aircraft = prefab.AddComponent<AircraftBehaviour>();
            Scene.Set(aircraft, "_level", level);
            Scene.Set(aircraft, "_smallSprite", new Sprite());
            Scene.Set(aircraft, "_bigSprite", new Sprite());
            Scene.Set(aircraft, "_ghost", ghost.transform);
            Scene.Set(aircraft, "_box", box);
            return aircraft;
        }
    }
}
