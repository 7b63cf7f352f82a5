using System.Text.Json;

namespace Calvilor.Licensing.Client;

/// <summary>
/// The one serializer configuration for request files, licence files and the claims' canonical
/// bytes; changing it changes the signed bytes and breaks every existing licence.
/// </summary>
public static class LicenseJson
{
    public static JsonSerializerOptions Options { get; } = new(JsonSerializerDefaults.Web)
    {
        RespectNullableAnnotations = true
    };
}
