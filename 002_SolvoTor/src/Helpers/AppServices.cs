/*
 * Holds one process-wide service provider that the helpers use to resolve dependencies.
 */
using System;

namespace SolvoTor.Helpers;

public static class AppServices
{
    public static IServiceProvider ServiceProvider { get; set; }
}
