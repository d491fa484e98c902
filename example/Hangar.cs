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
        public const int LevelCount = 15;
        public const int Columns = 4;
        public const int Rows = 3;

        public static void Build(Transform root)
        {
            // The board sits at the bottom of the camera's view, where its CameraAnchor puts it; the
            // merge area slides it from there (ManualFlightController).
            var camera = root.GetComponentInChildren<Camera>(true);
            var view = camera.transform.position;
            var boardAnchor = new GameObject("CameraAnchor");
            boardAnchor.transform.SetParent(root, false);
            boardAnchor.transform.position = new Vector3(view.x, view.y - camera.orthographicSize, 0f);
            Scene.Set(boardAnchor.AddComponent<CameraAnchor>(), "_anchor", new Vector2(0.5f, 0f));

            var mergerObject = new GameObject("Merger");
            mergerObject.transform.SetParent(boardAnchor.transform, false);
            var slots = new List<Transform>();
            for (var row = 0; row < Rows; row++)
            {
                for (var column = 0; column < Columns; column++)
                {
                    var slot = new GameObject("Slot" + slots.Count).transform;
                    slot.SetParent(mergerObject.transform, false);
                    slot.localPosition = new Vector3((column - (Columns - 1) / 2f) * 1.2f, Rows - row, 0f);
                    slots.Add(slot);
                }
            }

            var buyObject = new GameObject("BuyButton", typeof(RectTransform));
            buyObject.transform.SetParent(mergerObject.transform, false);
            var buyImage = buyObject.AddComponent<Image>();
            var buyButton = buyObject.AddComponent<Button>();
            buyButton.targetGraphic = buyImage;

            // Beside the bottom row, where a dragged aircraft is sold.
            var sellZone = new GameObject("SellZone").transform;
            sellZone.SetParent(mergerObject.transform, false);
            sellZone.localPosition = new Vector3((Columns + 1) / 2f * 1.2f, 1f, 0f);

            var merger = mergerObject.AddComponent<MergeController>();
            Scene.Set(merger, "_slots", slots);
            Scene.Set(merger, "_buyButton", buyButton);
            Scene.Set(merger, "_sellZone", sellZone);

            // Where the fighting aircraft line up, above the board.
            var formationObject = new GameObject("AircraftFormation");
            formationObject.transform.SetParent(root, false);
            formationObject.transform.position = new Vector3(view.x, view.y, 0f);
            var formation = formationObject.AddComponent<CameraAnchor>();
            Scene.Set(formation, "_anchor", new Vector2(0.5f, 0.5f));

            var holder = new GameObject("AircraftPrefabs");
            holder.transform.SetParent(root, false);
            holder.SetActive(false);
            var prefabs = new List<AircraftBehaviour>();
            for (var level = 1; level <= LevelCount; level++)
            {
                prefabs.Add(CreatePrefab(level, holder.transform));
            }

            var controllerObject = new GameObject("AircraftController");
            controllerObject.transform.SetParent(root, false);
            var controller = controllerObject.AddComponent<AircraftController>();
            Scene.Set(controller, "_cameraAnchor", formation);
            Scene.Set(controller, "_prefabs", prefabs);
            buyButton.onClick.AddListener(controller.OnBuyClick);
        }

        private static AircraftBehaviour CreatePrefab(int level, Transform holder)
        {
            var prefab = new GameObject("Aircraft" + level);
            prefab.transform.SetParent(holder, false);
            prefab.AddComponent<SpriteRenderer>();
            var ghost = new GameObject("Ghost");
            ghost.transform.SetParent(prefab.transform, false);
            ghost.AddComponent<SpriteRenderer>();
            ghost.SetActive(false);
            var box = new GameObject("Box");
            box.transform.SetParent(prefab.transform, false);
            box.AddComponent<SpriteRenderer>();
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
