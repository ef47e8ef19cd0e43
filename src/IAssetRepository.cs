/*
 * A repository that lists the names of the assets it holds.
 */
using System.Collections.Generic;

public interface IAssetRepository {
	IEnumerable<string> GetAssetNames();
}
