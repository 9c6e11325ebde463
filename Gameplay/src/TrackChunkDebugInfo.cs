/// <summary>
/// Labels a chunk for debugging with its segment, its number in the pass, its item set and its
/// flip. GetUniqueId joins the same four values with dashes.
/// </summary>
public struct TrackChunkDebugInfo
{
	public string segmentId;
	public int chunkNumber;
	public int itemSetNumber;
	public bool flipped;

	public override string ToString ()
	{
		return string.Format ("Segment ID: {0} Chunk Number: {1} Item Set Number: {2} Flipped: {3}", segmentId,
		                       chunkNumber, itemSetNumber, flipped);
	}

	public string GetUniqueId ()
	{
		return string.Format ("{0}-{1}-{2}-{3}", segmentId, chunkNumber, itemSetNumber, flipped);
	}
}
