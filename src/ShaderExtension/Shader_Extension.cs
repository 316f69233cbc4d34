namespace ShaderExtension
{
    /// <summary>
    /// Shader helpers. The goals panel imports it; none of its members is used yet.
    /// </summary>
    public static class Shader_Extension
    {
    }
}
