/*
 * Merges projected decals into one mesh per texture atlas. The public Combine groups eligible
 * decals by atlas, and the dictionary overload walks each group. The per-atlas overload bakes each
 * decal's projected mesh into a new root object, assigns the atlas material and deactivates the
 * source decals. The returned list holds one root GameObject per atlas that had decals.
 */
using UnityEngine;
using System.Collections.Generic;

using ch.sycoforge.Decal;
using ch.sycoforge.Decal.Projectors;
using ch.sycoforge.Decal.Projectors.Geometry;

public class RuntimeDecalCombiner
{
    /// <summary>
    /// Only decals in Decal source mode that have a projector are grouped. For example, five such
    /// decals spread over two atlases give two lists and later two combined roots.
    /// </summary>
    public static System.Collections.Generic.List<UnityEngine.GameObject> Combine(System.Collections.Generic.IList<ch.sycoforge.Decal.EasyDecal> decals)
    {
        Dictionary<DecalTextureAtlas, List<EasyDecal>> mappings = new Dictionary<DecalTextureAtlas, List<EasyDecal>>();         
        
        foreach (EasyDecal decal in decals)
            if (decal.Source == SourceMode.Decal && decal.Projector != null)
            {
                // The atlas reference is the key, so decals that share an atlas end up in one mesh
                // with one material.
                if (!mappings.ContainsKey(decal.Atlas))
                    mappings.Add(decal.Atlas, new List<EasyDecal>());
                
                mappings[decal.Atlas].Add(decal);
            }

        return Combine(mappings);
    }

    private static List<GameObject>  Combine(Dictionary<DecalTextureAtlas, List<EasyDecal>> mappings)
    {
        List<GameObject> objects = new List<GameObject>();

        if (mappings.Count > 0)
        {
            foreach (DecalTextureAtlas atlas in mappings.Keys)
            {
                IList<EasyDecal> list = mappings[atlas];
                var obj = Combine(list, atlas);
                if (obj != null)
                    objects.Add(obj);
            }
        }

        return objects;
    }

    /// <summary>
    /// An empty list returns null, and the caller then adds nothing for that atlas.
    /// </summary>
    static private GameObject Combine(IList<EasyDecal> decals, DecalTextureAtlas atlas)
    {
        if (decals.Count > 0)
        {
            DynamicMesh mesh = new DynamicMesh(DecalBase.DecalRoot, RecreationMode.Native);           ;

            //Create root
            GameObject root = new GameObject("Combined Decals Root [" + atlas.name + "]");
            MeshFilter mf = root.AddComponent<MeshFilter>();
            MeshRenderer mr = root.AddComponent<MeshRenderer>();
            
            foreach (EasyDecal ed in decals)
            {
                if (ed.Source == SourceMode.Decal && ed.Projector != null)
                {
                    // Vertices go from the decal's local space to world space and then into the
                    // root's space, so the combined mesh lines up with where each decal was
                    // projected.
                    mesh.Add(ed.Projector.Mesh, ed.LocalToWorldMatrix, root.transform.worldToLocalMatrix);
                    // The source decal is deactivated so it is not drawn alongside its combined
                    // copy.
                    ed.gameObject.SetActive(false);
                }
            }

            mr.material = atlas.Material;
            
            Mesh m = mesh.ConvertToMesh(null, false);
            mf.sharedMesh = m;

            return root;
        }
      
        return null;
    }
}
