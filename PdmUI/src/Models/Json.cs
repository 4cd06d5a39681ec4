/*
 * The one set of JSON options for everything that crosses the daemon pipe: snake_case names on
 * the wire (download_id, total_size, ...) mapped onto the PascalCase members of the DTOs.
 */
using System.Text.Json;

namespace Pdm.UI.Models;

/// <summary>Shared serializer options for daemon requests, responses and events.</summary>
public static class Json
{
    /// <summary>snake_case on the wire; reading ignores case and unknown members.</summary>
    public static readonly JsonSerializerOptions Options = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        PropertyNameCaseInsensitive = true,
    };
}
