/*
 * Compresses a byte array to GZip with Ionic.Zlib and expands it back, each way copying chunks
 * through a buffer between in-memory streams; the class keeps no state between calls.
 */
using System.IO;
using Ionic.Zlib;

public class Compress
{
	public Compress ()
	{
	
	}
	
	public byte[] CompressBytes(byte[] bytUnComp)
    { 
        int intLen; 
        // The chunk buffer is as long as the input, so for any non-empty array the loop writes
        // everything in one pass; for an empty array nothing is written before the close.
        byte[] bytBuffer = new byte[bytUnComp.Length]; 
        MemoryStream msUnComp = new MemoryStream(bytUnComp); 
        MemoryStream ms = new MemoryStream(); 
        GZipStream gzipStream = new GZipStream(ms, CompressionMode.Compress); 

        // コンパリング済みデータ読み込み＆圧縮データに書き込み 
        while ((intLen = msUnComp.Read(bytBuffer, 0, bytBuffer.Length)) > 0) 
            gzipStream.Write(bytBuffer, 0, intLen); 
        // Closing the GZip stream flushes the last compressed block and the trailer into ms, so it
        // has to come before ms.ToArray().
        gzipStream.Close(); 

        byte[] bytComp = ms.ToArray(); 
        msUnComp.Close(); 
        ms.Close();
         
        // コンパリングしたデータを返します。 
        return bytComp;
    }
    public byte[] UnCompressBytes(byte[] bytComp)
    { 
        int intLen; 
        // The buffer length only sets the chunk size; the loop keeps reading until the
        // decompressor returns 0, so output longer than the input is still copied whole.
        byte[] bytBuffer = new byte[bytComp.Length]; 
        MemoryStream msBase = new MemoryStream(bytComp); 
        GZipStream gununzipStream = new GZipStream(msBase, CompressionMode.Decompress); 
        MemoryStream msUnComp = new MemoryStream(); 
         
        // コンパリング済みデータ読み込み＆データに書き込み 
        while ((intLen = gununzipStream.Read(bytBuffer, 0, bytBuffer.Length)) > 0) 
            msUnComp.Write(bytBuffer, 0, intLen); 

        byte[] bytUnComp = msUnComp.ToArray(); 
        msBase.Close(); 
        msUnComp.Close();
     
        return bytUnComp;
    }
}
