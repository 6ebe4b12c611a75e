/*
 * Loads an attack list from a file and hands it to GlobbyController as a wave. It then resets
 * every grid tile to the base texture, so only this wave's hits show type textures. The parsed
 * list is kept between calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Globby
{
    public class UsbHandler : MonoBehaviour
    {
        public GlobbyController globbyController;
        List<AttackObjectData> attackObjectDataList;
        public Texture tileTexture;

        public void Execute(string path)
        {
            var fileContents = string.Empty;
            // With no path or no contents, the previous list is reused; before any list nothing launches.
            if (path != null)
            {
                fileContents = USBReader.Read(path);
            }

            if (!string.IsNullOrEmpty(fileContents))
            {
                attackObjectDataList = JsonConverter.RevertFromJson(fileContents);
            }
            if (attackObjectDataList == null)
            {
                return;
            }

            globbyController.Execute(attackObjectDataList);

            // The first projectile lands on a later frame, so this reset does not overwrite its
            // hit texture.
            ClearGridTiles();
        }

        private IEnumerator ClearFileContents(string path)
        {
            yield return new WaitForSeconds(2f);
            USBReader.Write(path, string.Empty);
        }

        private void ClearGridTiles()
        {
            // Covers every cell; the second index is the same z axis that Attack uses for grid
            // lookups.
            for (int x = 0; x < MapGrid.Instance.sizeX; x++)
            {
                for (int y = 0; y < MapGrid.Instance.sizeY; y++)
                {
                    var tileBehaviour = MapGrid.Instance.grid[x, y].behaviour;
                    tileBehaviour.GetComponent<Renderer>().materials[0].mainTexture = tileTexture;
                }
            }
        }
    }
}
