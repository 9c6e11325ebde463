/*
 * Base for an optional extra sidewall mesh step on a track chunk. The public GenerateMesh compares
 * this generator with the one on the previous chunk; when they differ, it calls the previous one's
 * end hook and then this one's start hook, and finally the protected per-chunk GenerateMesh. Every
 * hook and Serialize are empty here, so subclasses supply any geometry and stored data.
 */
using UnityEngine;

public class ExtraSidewallMeshGenerator:IDataSerializable
{

    public ExtraSidewallMeshGeneratorType type = ExtraSidewallMeshGeneratorType.None;

    public ExtraSidewallMeshGenerator(ExtraSidewallMeshGeneratorType type)
    {
        this.type = type;
    }


    public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk)
    {
        //变换类型
        ExtraSidewallMeshGenerator lastScript = null;
        if (lastChunk != null)
            lastScript = lastChunk.extraSidewallMeshGenerator;

        ExtraSidewallMeshGenerator nowScript = this;
        // The comparison is by reference, so two chunks holding separate instances of the same
        // type still run the end and start hooks. With no previous chunk, lastScript stays null,
        // so only the start hook runs.
        if (lastScript!=nowScript)
        {
            //结束上一类型
            if(lastScript!=null)
                lastScript.OnEndGeneratorType(nowScript, builder, trackPoints, trackMaterial, chunk);

            //开始现在类型
            
            nowScript.OnStartGeneratorType(lastScript, builder, trackPoints, trackMaterial, chunk);
        }

        GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    protected virtual void OnStartGeneratorType(ExtraSidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {

    }

    protected virtual void OnEndGeneratorType(ExtraSidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {

    }


    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
       
    }
    public virtual void Serialize(DataSerializer dataSerializer)
    {
    }
}
