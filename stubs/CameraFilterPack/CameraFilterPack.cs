// Stand-in for Camera Filter Pack's image effects: camera components the code turns on and off; nothing is
// drawn. The dither blur keeps its Distance.
using UnityEngine;

public class CameraFilterPack_Colors_Brightness : MonoBehaviour
{
}

public class CameraFilterPack_Blur_DitherOffset : MonoBehaviour
{
    public Vector2 Distance = new Vector2(1f, 1f);
}

public class CameraFilterPack_Distortion_Wave_Horizontal : MonoBehaviour
{
}

public class CameraFilterPack_Drawing_Manga_Flash : MonoBehaviour
{
}
