/*
 * Declares two choices: SeparateTextures is the zero default and OneCombinedTexture is 1.
 */
using UnityEngine;

public enum MaskMapExportMultiTerrainOption
{
	SeparateTextures,
	OneCombinedTexture
}
