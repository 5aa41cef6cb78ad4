// Stand-in for UnityEngine.RenderTexture and Graphics: there is no GPU here, so blits do nothing.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture { width = width, height = height };
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
