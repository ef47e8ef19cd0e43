using System;
using System.Linq;
using Ninject;

/// <summary>
/// Service locator over a Ninject kernel. Every concrete IndexedSingletonDependency is bound as a
/// singleton, created on first request with its constructor arguments resolved from the kernel.
/// </summary>
public static class Dependencies
{
	private static IKernel _kernel;

	/// <summary>
	/// Starts a new kernel, so every singleton is created again on its next request.
	/// </summary>
	public static void Initialize()
	{
		_kernel = new StandardKernel();
		foreach (var type in typeof(Dependencies).Assembly.GetTypes().Where(IsSingletonDependency))
		{
			_kernel.Bind(type).ToSelf().InSingletonScope();
		}
	}

	private static bool IsSingletonDependency(Type type)
	{
		if (type.IsAbstract || type.ContainsGenericParameters)
		{
			return false;
		}
		for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
		{
			if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(IndexedSingletonDependency<,>))
			{
				return true;
			}
		}
		return false;
	}

	public static T Get<T>()
	{
		if (_kernel == null)
		{
			Initialize();
		}
		return _kernel.Get<T>();
	}

	/// <summary>
	/// Creates the singleton now.
	/// </summary>
	public static T CreateSingleton<T>()
	{
		return Get<T>();
	}

	public static IAudioPlayer GetAudioPlayer()
	{
		return AudioPlayer.Instance;
	}
}
