/*
 * Holds a track's descriptive data, mostly as observables, and converts it to and from a DTO for
 * JSON. Instances come from a DTO plus an id supplied separately, from a creator and name for a
 * new track, or by copying another. Saving a new version calls BeginUpdateVersion to bump the
 * counter. EndUpdateVersion then records the old id as DerivedFromId and takes the new id and
 * date.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds metadata about a track which is needed to load and display project information without loading the entire track file.
/// </summary>
public class TrackMetadata : JsonSerializable, INamed, IAsset
{
	private const int CurrentFormatVersion = 1;

	public readonly Observable<string> Comments = new ObservableReference<string>();

	public readonly OrderableList<string> SharedTo = new OrderableList<string>();

	public float BeatsPerMinute { get; set; }

	public readonly Observable<float> LengthBeats = new ObservableValue<float>();

	public readonly Observable<DateTime> DateModified = new ObservableValue<DateTime>();

	public readonly Observable<string> Name = new ObservableReference<string>(false);

	public readonly Observable<string> SoundtrackShortCode = new ObservableReference<string>();

	public string CreatorId { get; set; }

	public string DerivedFromId { get; private set; }

	public readonly Observable<string> TrackVersionId = new ObservableReference<string>(false, string.Empty);

	public string GetTrackVersionId()
	{
		// Callers that need an id go through here so a null id trips the assertion.
		DebugUtility.Assert(TrackVersionId.Value != null);
		return TrackVersionId.Value;
	}

	public readonly Observable<int> TrackVersion = new ObservableValue<int>(1);

	/// <summary>
	/// The id is not read from the DTO; the caller supplies it alongside.
	/// </summary>
	private TrackMetadata(TrackMetadataDto dto, string id)
	{
		Name.Value = dto.Name;
		TrackVersionId.Value = id;
		TrackVersion.Value = dto.TrackVersion;
		DerivedFromId = dto.DerivedFromId;
		CreatorId = dto.CreatorId;
		// The DTO stores the date as a number, which is parsed into a DateTime here.
		DateModified.Value = JsonMapUtility.ParseDateModified(dto.DateModified);
		SoundtrackShortCode.Value = dto.Soundtrack;
		BeatsPerMinute = dto.Bpm;
		LengthBeats.Value = dto.LengthBeats;
		Comments.Value = dto.Comments;

		// Entries in metadata won't contain the "SharedTo" field until a track is actually shared, so we only copy if there is data.
		if (dto.SharedTo != null)
		{
			SharedTo.AddRange(dto.SharedTo);
		}
	}

	public TrackMetadata()
	{
		Name.Value = "New Track";
	}


	/// <summary>
	/// Builds a new local track with the creator and name supplied, the current local time, and the
	/// default tempo and length.
	/// </summary>
	public TrackMetadata(string creatorId, string name)
	    : this()
	{
		DebugUtility.Assert(!string.IsNullOrEmpty(creatorId));
		DebugUtility.Assert(!string.IsNullOrEmpty(name));

		this.CreatorId = creatorId;
		Name.Value = name;
		DateModified.Value = DateTime.Now;
		BeatsPerMinute = TrackModel.DefaultBeatsPerMinute;
		LengthBeats.Value = TrackModel.DefaultLength;
	}

	/// <summary>
	/// Copies every field.
	/// </summary>
	private TrackMetadata(TrackMetadata metadata)
	{
		// Every field is copied, including the version id and the shared-to entries. The new
		// SharedTo list has the same entries, but later changes to one list do not touch the
		// other.
		DebugUtility.Assert(metadata.GetTrackVersionId() != null);

		DateModified.Value = metadata.DateModified.Value;
		Name.Value = metadata.Name.Value;
		CreatorId = metadata.CreatorId;
		DerivedFromId = metadata.DerivedFromId;
		TrackVersionId.Value = metadata.GetTrackVersionId();
		TrackVersion.Value = metadata.TrackVersion.Value;
		SoundtrackShortCode.Value = metadata.SoundtrackShortCode.Value;
		BeatsPerMinute = metadata.BeatsPerMinute;
		LengthBeats.Value = metadata.LengthBeats.Value;
		Comments.Value = metadata.Comments.Value;
		SharedTo.AddRange(metadata.SharedTo);
	}

	public static TrackMetadata[] LoadMetadataArray(SimpleJson.JsonArray dataArray)
	{
		// Every array entry is cast to a dictionary holding a "Metadata" object; its id comes from
		// the entry itself, not from the metadata.
		var metadataArray = new TrackMetadata[dataArray.Count];
		int i = 0;
		foreach (IDictionary<string, object> entry in dataArray)
		{
			var metadataObject = entry["Metadata"] as IDictionary<string, object>;
			var metadata = LoadFromJsonMap(metadataObject, JsonMapUtility.GetId(entry));
			metadataArray[i++] = metadata;
		}
		return metadataArray;
	}

	/// <summary>
	/// The DTO written here carries neither the modification date nor the version id.
	/// </summary>
	protected override object CreateDto()
	{
		return new TrackMetadataDto()
		{
			FormatVersion = this.FormatVersion,
			CreatorId = this.CreatorId,
			DerivedFromId = this.DerivedFromId,
			TrackVersion = TrackVersion.Value,
			Name = this.Name.Value,
			Soundtrack = this.SoundtrackShortCode.Value,
			Bpm = this.BeatsPerMinute,
			LengthBeats = this.LengthBeats.Value,
			SharedTo = this.SharedTo.ToArray(),
			Comments = this.Comments.Value

		};
	}

	private static TrackMetadata LoadFromJsonMap(IDictionary<string, object> data, string id)
	{
		// The map is turned back into JSON text, so both loading paths deserialize the same way.
		var json = JsonMapUtility.JsonMapToString(data);
		return LoadFromText(id, json);
	}

	public static TrackMetadata LoadFromText(string id, string json)
	{
		TrackMetadataDto metadataDto = JsonUtility.Deserialize<TrackMetadataDto>(json);
		return new TrackMetadata(metadataDto, id);
	}

	public string GetAssetId()
	{
		return TrackVersionId.Value;
	}

	public int FormatVersion
	{
		get { return CurrentFormatVersion; }
	}

	public TrackMetadata Duplicate()
	{
		return new TrackMetadata(this);
	}

	/// <summary>
	/// The copy becomes an unsaved derivative. Its id is cleared to empty, it points back to this
	/// version, it gets the new creator and current time, and its sharing is dropped. TrackVersion
	/// is kept as it was.
	/// </summary>
	public TrackMetadata EditAsNew(string creatorId)
	{
		var duplicate = Duplicate();
		duplicate.DateModified.Value = DateTime.Now;
		duplicate.DerivedFromId = GetTrackVersionId();
		duplicate.TrackVersionId.Value = string.Empty;
		duplicate.CreatorId = creatorId;
		duplicate.SharedTo.Clear();
		return duplicate;
	}

	public void OverwriteVersion(string responseId, DateTime dateModified)
	{
		// Replaces id and date only; DerivedFromId is left unchanged.
		DateModified.Value = dateModified;
		TrackVersionId.Value = responseId;
	}

	public void BeginUpdateVersion()
	{
		TrackVersion.Value++;
	}

	public void EndUpdateVersion(string responseId, DateTime dateModified)
	{
		// The new id must differ from the current one. For example, with current id A,
		// EndUpdateVersion with B sets DerivedFromId to A and the id to B.
		DebugUtility.Assert(GetTrackVersionId() == null || GetTrackVersionId() != responseId);

		DerivedFromId = GetTrackVersionId();
		OverwriteVersion(responseId, dateModified);
	}

	public string GetName()
	{
		return Name.Value;
	}
}
