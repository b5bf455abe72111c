/*
 * Connects managed code to a native 3D scene library and to the C runtime. Most of the
 * declarations are unmanaged entry points. The helpers after them walk a scene's node tree, map
 * nodes to their parents and materials, resize user-data arrays and time a load. The helpers reach
 * native objects through fixed byte offsets and read pointers as 4-byte ints, so the layouts hold
 * only for a 32-bit process. Scene-wide work goes through the static gScene and gSdkManager.
 * Per-call state lives in a Worker block whose bytes 12, 16 and 20 hold a running flag and two
 * clock readings: LoadFile starts that timer, StopTimer freezes it, and GetElapsedSeconds reads it
 * in either state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using fbxsdk;
using std;

internal partial class Module1
{
  /// <summary>
  /// Raw allocation from the native heap. Blocks from here, such as the list header built in
  /// GetNodeList, are released through delete rather than FbxFree.
  /// </summary>
  [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void*
    @new(uint size);

  /// <summary>
  /// Builds a native string in the storage given as text from a null-terminated C string. Pair it
  /// with FbxStringDestroy on the same storage.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxString*
    FbxStringConstruct(FbxString* text, sbyte* value);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxString*
    FbxStringConstruct(FbxString* text, FbxString* other);

  /// <summary>
  /// Ends the life of a string built by one of the FbxStringConstruct overloads. The storage passed
  /// in stays with the caller.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    FbxStringDestroy(FbxString* text);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    FbxStringBuffer(FbxString* text);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    FbxStringFind(FbxString* text, sbyte* value);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxStringSymbol*
    FbxStringSymbolConstruct(FbxStringSymbol* symbol, FbxStringSymbol* other);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    FbxStringSymbolDestroy(FbxStringSymbol* symbol);

  /// <summary>
  /// The return value is marshalled as a single byte to match a one-byte native bool. The default
  /// four-byte bool marshalling would read bytes that are not part of the result.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    LayerElementContentWriteTo(FbxLayerElement* element, FbxStream* stream);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    LayerElementContentReadFrom(FbxLayerElement* element, FbxStream* stream);

  /// <summary>
  /// FbxMalloc, FbxRealloc and FbxFree form one allocation family. The DestroyArray overloads in
  /// this class release their buffers through FbxFree.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void*
    FbxMalloc(uint size);

  /// <summary>
  /// Builds a layer element array for the given element type in caller storage. The
  /// DestroyLayerElementArray overloads below end its life.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementArray*
    LayerElementArrayConstruct(FbxLayerElementArray* array, EFbxType dataType);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    LayerElementArrayDestroy(FbxLayerElementArray* array);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    LayerElementArrayIsLocked(FbxLayerElementArray* array);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    LayerElementArrayClear(FbxLayerElementArray* array);

  /// <summary>
  /// GetDirectArrayVoid and ResizeAllDirectArrays both bound their index work with this count.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    LayerElementArrayGetCount(FbxLayerElementArray* array);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    LayerElementArrayRemoveAt(FbxLayerElementArray* array, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    LayerElementArrayReset(FbxLayerElementArray* array);

  /// <summary>
  /// ResizeAllDirectArrays calls this once per bool, int, float or double array, with the same size
  /// for each.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    LayerElementArrayResize(FbxLayerElementArray* array, int size);

  /// <summary>
  /// The untyped item pointer travels with an explicit element type, so the native side knows how
  /// to read the value behind it.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    LayerElementArraySetAt(FbxLayerElementArray* array, int index, void* item, EFbxType valueType);

  /// <summary>
  /// item is a pointer to a pointer that receives the element's address. The byte-sized bool
  /// reports whether the read succeeded.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    LayerElementArrayGetAt(FbxLayerElementArray* array, int index, void** item, EFbxType valueType);

  /// <summary>
  /// GetDirectArrayVoid uses this to reach a slot in place. When it returns null, that method reads
  /// a fallback field of the array instead.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void*
    LayerElementArrayGetItemPointer(FbxLayerElementArray* array, int index, EFbxType valueType);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    FbxFree(void* memory);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void*
    FbxRealloc(void* memory, uint size);

  /// <summary>
  /// ResizeAllDirectArrays switches on this result to pick which arrays to resize.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe EFbxType
    DataTypeGetType(FbxDataType* dataType);

  [DllImport("", EntryPoint = "?delete@@YAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    delete(void* memory);

  [DllImport("", EntryPoint = "\a", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    DeleteArray(void* memory);

  /// <summary>
  /// The C runtime memmove. Source and destination may overlap, and count is a number of bytes.
  /// </summary>
  [DllImport("msvcrt.dll", EntryPoint = "memmove", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void*
    memmove(void* destination, void* source, uint count);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxProperty*
    PropertyConstruct(FbxProperty* property, FbxProperty* other);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    PropertyDestroy(FbxProperty* property);

  /// <summary>
  /// The value type is passed by pointer next to the untyped value, and the byte-sized bool reports
  /// success.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    PropertyGet(FbxProperty* property, void* value, EFbxType* valueType);

  /// <summary>
  /// checkValueEquality is sent as one byte, like the bool result.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    PropertySet(FbxProperty* property, void* value, EFbxType* valueType, [MarshalAs(UnmanagedType.U1)] bool checkValueEquality);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    PropertyConnectSrcObject(FbxProperty* property, FbxObject* source, FbxConnection.EType connectionType);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    PropertyGetSrcObjectCount(FbxProperty* property);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxObject*
    PropertyGetSrcObject(FbxProperty* property, int index);

  /// <summary>
  /// Two ways to build an axis system in caller storage: from a predefined choice, or from explicit
  /// up, front and handedness values in the next overload.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxAxisSystem*
    AxisSystemConstruct(FbxAxisSystem* axisSystem, FbxAxisSystem.EPreDefinedAxisSystem predefined);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxAxisSystem*
    AxisSystemConstruct(FbxAxisSystem* axisSystem, FbxAxisSystem.EUpVector upVector, FbxAxisSystem.EFrontVector frontVector,
      FbxAxisSystem.ECoordSystem coordSystem);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    AxisSystemDestroy(FbxAxisSystem* axisSystem);

  /// <summary>
  /// sign is an out parameter that receives the sign of the up vector alongside the returned axis.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxAxisSystem.EUpVector
    AxisSystemGetUpVector(FbxAxisSystem* axisSystem, int* sign);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    PropertyHandleEquals(FbxPropertyHandle* handle, FbxPropertyHandle* other);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxString*
    FbxStringConstruct(FbxString* text);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    FbxStringToCharPointer(FbxString* text);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxString*
    FbxStringAssign(FbxString* text, sbyte* value);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    FbxStringEquals(FbxString* text, FbxString* other);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    FbxStringFindFrom(FbxString* text, sbyte* value, uint startPosition);

  /// <summary>
  /// fileFormat is a format index. The two count functions that follow bound the valid indices for
  /// the description and extension lookups.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    RegistryWriterIsFbx(FbxIOPluginRegistry* registry, int fileFormat);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    RegistryGetWriterFormatCount(FbxIOPluginRegistry* registry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    RegistryGetReaderFormatCount(FbxIOPluginRegistry* registry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    RegistryGetWriterFormatDescription(FbxIOPluginRegistry* registry, int fileFormat);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    RegistryGetWriterFormatExtension(FbxIOPluginRegistry* registry, int fileFormat);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    RegistryGetReaderFormatDescription(FbxIOPluginRegistry* registry, int fileFormat);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    RegistryGetReaderFormatExtension(FbxIOPluginRegistry* registry, int fileFormat);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    RegistryGetNativeWriterFormat(FbxIOPluginRegistry* registry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementUserData*
    LayerGetUserData(FbxLayer* layer);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    LayerSetUserData(FbxLayer* layer, FbxLayerElementUserData* userData);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    LayerContainerCreateLayer(FbxLayerContainer* container);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    LayerContainerGetLayerCount(FbxLayerContainer* container);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayer*
    LayerContainerGetLayer(FbxLayerContainer* container, int index);

  /// <summary>
  /// dataTypes and dataNames are native arrays of the au and ay types. Both types have DestroyArray
  /// overloads in this class that release their buffers.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementUserData*
    LayerElementUserDataCreate(FbxLayerContainer* owner, sbyte* name, int id, au* dataTypes, ay* dataNames);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxManager*
    ManagerCreate();

  /// <summary>
  /// The three pointers are out parameters that receive the major, minor and revision numbers.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    ManagerGetFileFormatVersion(int* major, int* minor, int* revision);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxIOPluginRegistry*
    ManagerGetIOPluginRegistry(FbxManager* manager);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementNormal*
    GeometryCreateElementNormal(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementNormal*
    GeometryGetElementNormal(FbxGeometryBase* geometry, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    GeometryGetElementNormalCount(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementMaterial*
    GeometryCreateElementMaterial(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementMaterial*
    GeometryGetElementMaterial(FbxGeometryBase* geometry, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    GeometryGetElementMaterialCount(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementPolygonGroup*
    GeometryCreateElementPolygonGroup(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementPolygonGroup*
    GeometryGetElementPolygonGroup(FbxGeometryBase* geometry, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    GeometryGetElementPolygonGroupCount(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementVertexColor*
    GeometryCreateElementVertexColor(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementVertexColor*
    GeometryGetElementVertexColor(FbxGeometryBase* geometry, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    GeometryGetElementVertexColorCount(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementSmoothing*
    GeometryCreateElementSmoothing(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementSmoothing*
    GeometryGetElementSmoothing(FbxGeometryBase* geometry, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    GeometryGetElementSmoothingCount(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementCrease*
    GeometryCreateElementEdgeCrease(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementCrease*
    GeometryGetElementEdgeCrease(FbxGeometryBase* geometry, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    GeometryGetElementEdgeCreaseCount(FbxGeometryBase* geometry);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementUV*
    GeometryCreateElementUV(FbxGeometryBase* geometry, sbyte* name, FbxLayerElement.EType elementType);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementUV*
    GeometryGetElementUV(FbxGeometryBase* geometry, sbyte* name);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxLayerElementUV*
    GeometryGetElementUV(FbxGeometryBase* geometry, int index, FbxLayerElement.EType elementType);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    GeometryGetElementUVCount(FbxGeometryBase* geometry, FbxLayerElement.EType elementType);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxImplementation*
    ImplementationCreate(FbxObject* container, sbyte* name);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxVector4*
    Vector4Construct(FbxVector4* vector, double x, double y, double z, double w);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxVector4*
    Vector4Construct(FbxVector4* vector);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxVector4*
    Vector4Copy(FbxVector4* vector, FbxVector4* other);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxNode*
    NodeAttributeGetNode(FbxNodeAttribute* attribute, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxMesh*
    MeshCreate(FbxObject* container, sbyte* name);

  /// <summary>
  /// A polygon is built by calling MeshBeginPolygon, then MeshAddPolygon once per vertex index,
  /// then MeshEndPolygon. The bool is sent as one byte.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshBeginPolygon(FbxMesh* mesh, int material, int texture, int group, [MarshalAs(UnmanagedType.U1)] bool legacy);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshAddPolygon(FbxMesh* mesh, int index, int textureUVIndex);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshEndPolygon(FbxMesh* mesh);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshBuildEdges(FbxMesh* mesh);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshSetSmoothness(FbxMesh* mesh, FbxMesh.ESmoothness smoothness);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshSetPreviewDivisionLevels(FbxMesh* mesh, int levels);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshSetRenderDivisionLevels(FbxMesh* mesh, int levels);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshSetDisplaySubdivisions(FbxMesh* mesh, [MarshalAs(UnmanagedType.U1)] bool display);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshSetBoundaryRule(FbxMesh* mesh, FbxMesh.EBoundaryRule rule);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshSetPreserveBorders(FbxMesh* mesh, [MarshalAs(UnmanagedType.U1)] bool preserve);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshSetPreserveHardEdges(FbxMesh* mesh, [MarshalAs(UnmanagedType.U1)] bool preserve);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    MeshSetPropagateEdgeHardness(FbxMesh* mesh, [MarshalAs(UnmanagedType.U1)] bool propagate);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxExporter*
    ExporterCreate(FbxManager* manager, sbyte* name);

  /// <summary>
  /// nonBlocking is marshalled as one byte, and the export result comes back as a byte-sized bool.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    ExporterExport(FbxExporter* exporter, FbxDocument* document, [MarshalAs(UnmanagedType.U1)] bool nonBlocking);

  /// <summary>
  /// DestroyMesh passes false for recursive when it removes a node's mesh.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    ObjectDestroy(FbxObject* value, [MarshalAs(UnmanagedType.U1)] bool recursive);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    ObjectGetName(FbxObject* value);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    LayerElementArrayAdd(FbxLayerElementArray* array, void* item, EFbxType valueType);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxScene*
    SceneCreate(FbxManager* manager, sbyte* name);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxNode*
    SceneGetRootNode(FbxScene* scene);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxGlobalSettings*
    SceneGetGlobalSettings(FbxScene* scene);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    ClassIdIs(FbxClassId* classId, FbxClassId* other);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxColor*
    ColorConstruct(FbxColor* color, am* other);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxColor*
    ColorConstruct(FbxColor* color);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    ColorDestroy(FbxColor* color);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    GlobalSettingsSetAxisSystem(FbxGlobalSettings* settings, FbxAxisSystem* axisSystem);

  /// <summary>
  /// The axis system is written into the storage passed as result.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxAxisSystem*
    GlobalSettingsGetAxisSystem(FbxGlobalSettings* settings, FbxAxisSystem* result);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxImporter*
    ImporterCreate(FbxManager* manager, sbyte* name);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    ImporterGetFileVersion(FbxImporter* importer, int* major, int* minor, int* revision);

  /// <summary>
  /// Same byte-sized bool marshalling as ExporterExport, for reading a file into a document.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    ImporterImport(FbxImporter* importer, FbxDocument* document, [MarshalAs(UnmanagedType.U1)] bool nonBlocking);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    ImporterGetAnimStackCount(FbxImporter* importer);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxTakeInfo*
    ImporterGetTakeInfo(FbxImporter* importer, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    ImporterIsFbx(FbxImporter* importer);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxSurfacePhong*
    SurfacePhongCreate(FbxObject* container, sbyte* name);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    StatusGetErrorString(FbxStatus* status);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxFileTexture*
    FileTextureCreate(FbxObject* container, sbyte* name);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    FileTextureSetFileName(FbxFileTexture* texture, sbyte* fileName);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe sbyte*
    FileTextureGetFileName(FbxFileTexture* texture);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    FileTextureSetMaterialUse(FbxFileTexture* texture, FbxFileTexture.EMaterialUse materialUse);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxIOSettings*
    IOSettingsCreate(FbxManager* manager, sbyte* name);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    IOSettingsSetBoolProp(FbxIOSettings* settings, sbyte* name, [MarshalAs(UnmanagedType.U1)] bool value);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    IOSettingsSetStringProp(FbxIOSettings* settings, sbyte* name, FbxString* value);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxVector2*
    Vector2Construct(FbxVector2* vector, double x, double y);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxVector2*
    Vector2Construct(FbxVector2* vector);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    TextureSetSwapUV(FbxTexture* texture, [MarshalAs(UnmanagedType.U1)] bool swap);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    TextureSetMappingType(FbxTexture* texture, FbxTexture.EMappingType mappingType);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    TextureSetTextureUse(FbxTexture* texture, FbxTexture.ETextureUse textureUse);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    TextureSetTranslation(FbxTexture* texture, double u, double v);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    TextureSetRotation(FbxTexture* texture, double u, double v, double w);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    TextureSetScale(FbxTexture* texture, double u, double v);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxNode*
    NodeCreate(FbxObject* container, sbyte* name);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxNode*
    NodeGetParent(FbxNode* node);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static extern unsafe bool
    NodeAddChild(FbxNode* node, FbxNode* child);

  /// <summary>
  /// Every traversal helper here passes false and descends level by level through its own recursion
  /// or calls.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    NodeGetChildCount(FbxNode* node, [MarshalAs(UnmanagedType.U1)] bool recursive);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxNode*
    NodeGetChild(FbxNode* node, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    NodeSetShadingMode(FbxNode* node, FbxNode.EShadingMode shadingMode);

  /// <summary>
  /// ShareMesh passes a mesh taken from another node here, so the same mesh pointer becomes this
  /// node's attribute.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxNodeAttribute*
    NodeSetNodeAttribute(FbxNode* node, FbxNodeAttribute* attribute);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    NodeGetNodeAttributeCount(FbxNode* node);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxNodeAttribute*
    NodeGetNodeAttributeByIndex(FbxNode* node, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxMesh*
    NodeGetMesh(FbxNode* node);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    NodeAddMaterial(FbxNode* node, FbxSurfaceMaterial* material);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int
    NodeGetMaterialCount(FbxNode* node);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxSurfaceMaterial*
    NodeGetMaterial(FbxNode* node, int index);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe FbxDataType*
    DataTypeConstruct(FbxDataType* dataType, FbxDataType* other);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    DataTypeDestroy(FbxDataType* dataType);

  /// <summary>
  /// The C runtime clock. The msvcrt version ticks 1000 times per second, and GetElapsedSeconds
  /// divides by 1000 on that basis.
  /// </summary>
  [DllImport("msvcrt.dll", EntryPoint = "clock", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern int
    clock();

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void*
    NewArray(uint size);

  [DllImport("", EntryPoint = "\u0002", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    RaiseLengthError(sbyte* message);

  /// <summary>
  /// Uses thiscall, so target is passed as the object the call acts on and source is the exception
  /// copied into it.
  /// </summary>
  [DllImport("r1yg5ql3ita\u0003aa.dll", EntryPoint = "\u0002", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe exception*
    ExceptionCopy(exception* target, exception* source);

  [DllImport("r1yg5ql3ita\u0003aa.dll", EntryPoint = "\u0003", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void
    ExceptionDestroy(exception* error);

  [DllImport("", EntryPoint = "\u0001", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern void
    RaiseBadAlloc();

  /// <summary>
  /// Blocks the calling thread for the given number of milliseconds.
  /// </summary>
  [DllImport("kernel32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  internal static extern void
    Sleep(uint milliseconds);

  /// <summary>
  /// The body is empty and releases nothing, so the memory behind either pointer stays with whoever
  /// allocated it.
  /// </summary>
  internal static unsafe void delete(void* pointer, void* place)
  {
  }

  /// <summary>
  /// Looks up the direct array stored at a given position of a user-data element. The list of
  /// arrays is the pointer at byte 28 of userData, so the index is first checked against that
  /// list's count. An index out of range reports false through status, when status is given, and
  /// returns null; otherwise status becomes true. Example: with 3 arrays, index 3 or -1 returns
  /// null and index 2 returns the third entry.
  /// </summary>
  internal static unsafe ao* GetDirectArrayVoid(FbxLayerElementUserData* userData, int index, bool* status)
  {
    ao* array;
    void** item;
    ao* arrays = *(ao**)((nint)userData + 28);
    if (index < 0 || index >= LayerElementArrayGetCount((FbxLayerElementArray*)arrays))
    {
      if (status != null) *status = false;
      return null;
    }

    if (status != null) *status = true;
    array = *(ao**)((nint)userData + 28);
    // The element type for the lookup is the int at byte 4 of the list, so every index is read
    // with the same type.
    item = (void**)LayerElementArrayGetItemPointer((FbxLayerElementArray*)array, index,
      (EFbxType)(*(int*)((nint)array + 4)));
    void** slot;
    // When no item pointer comes back, the field at byte 48 of the list is used as the slot, and
    // whatever pointer sits there is returned.
    if (item != null)
      slot = item;
    else
      slot = (void**)((nint)array + 48);
    return *(ao**)slot;
  }

  /// <summary>
  /// Frees the buffer of an array header whose data pointer sits at byte 8, read as a 32-bit value.
  /// The two leading ints are zeroed before the free and the pointer is cleared after it. A second
  /// call then sees zero and does nothing.
  /// </summary>
  internal static unsafe void DestroyArray(ap* array)
  {
    uint data = (uint)(*(int*)((nint)array + 8));
    if (data != 0u)
    {
      *(int*)array = 0;
      *(int*)((nint)array + 4) = 0;
      FbxFree((void*)data);
      *(int*)((nint)array + 8) = 0;
    }
  }

  /// <summary>
  /// Same release as the ap overload, for au headers with the same layout.
  /// </summary>
  internal static unsafe void DestroyArray(au* array)
  {
    uint data = (uint)(*(int*)((nint)array + 8));
    if (data != 0u)
    {
      *(int*)array = 0;
      *(int*)((nint)array + 4) = 0;
      FbxFree((void*)data);
      *(int*)((nint)array + 8) = 0;
    }
  }

  /// <summary>
  /// Each of the five overloads treats its block as a layer element array and hands it to the
  /// native destroy; they differ only in pointer type.
  /// </summary>
  internal static unsafe void DestroyLayerElementArray(ao* array)
  {
    LayerElementArrayDestroy((FbxLayerElementArray*)array);
  }

  internal static unsafe void DestroyLayerElementArray(av* array)
  {
    LayerElementArrayDestroy((FbxLayerElementArray*)array);
  }

  internal static unsafe void DestroyLayerElementArray(at* array)
  {
    LayerElementArrayDestroy((FbxLayerElementArray*)array);
  }

  internal static unsafe void DestroyLayerElementArray(aw* array)
  {
    LayerElementArrayDestroy((FbxLayerElementArray*)array);
  }

  internal static unsafe void DestroyLayerElementArray(ax* array)
  {
    LayerElementArrayDestroy((FbxLayerElementArray*)array);
  }

  /// <summary>
  /// Runs the native exception destructor on the error, viewed as its base exception. The memory
  /// holding the error is not freed here.
  /// </summary>
  internal static unsafe void Destroy(runtime_error* error)
  {
    ExceptionDestroy((exception*)error);
  }

  /// <summary>
  /// No native cleanup is done for a vector, and its storage stays with the caller.
  /// </summary>
  internal static unsafe void Destroy(FbxVector4* vector)
  {
  }

  internal static unsafe void Destroy(FbxVector2* vector)
  {
  }

  /// <summary>
  /// Resizes every direct array of a user-data element to size. Element types come from a table
  /// whose base pointer is the int at byte 48 of userData, with one 8-byte entry per array, so
  /// entry 2 is read at base plus 16. All four cases make the same call, so the switch only
  /// filters: arrays of any other type keep their length. With zero arrays the loop body never
  /// runs.
  /// </summary>
  internal static unsafe void ResizeAllDirectArrays(FbxLayerElementUserData* userData, int size)
  {
    int index = 0;
    ao* arrays = *(ao**)((nint)userData + 28);
    if (0 < LayerElementArrayGetCount((FbxLayerElementArray*)arrays))
    {
      FbxLayerElementUserData* dataTypes = (FbxLayerElementUserData*)((nint)userData + 48);
      do
      {
        switch (DataTypeGetType((FbxDataType*)(index * 8 + *(int*)dataTypes)))
        {
          case EFbxType.eFbxBool:
            LayerElementArrayResize((FbxLayerElementArray*)GetDirectArrayVoid(userData, index, null), size);
            break;
          case EFbxType.eFbxInt:
            LayerElementArrayResize((FbxLayerElementArray*)GetDirectArrayVoid(userData, index, null), size);
            break;
          case EFbxType.eFbxFloat:
            LayerElementArrayResize((FbxLayerElementArray*)GetDirectArrayVoid(userData, index, null), size);
            break;
          case EFbxType.eFbxDouble:
            LayerElementArrayResize((FbxLayerElementArray*)GetDirectArrayVoid(userData, index, null), size);
            break;
        }

        index = index + 1;
        // The array list is read again from byte 28 on each pass, and the count check below uses
        // that fresh value.
        arrays = *(ao**)((nint)userData + 28);
      } while (index < LayerElementArrayGetCount((FbxLayerElementArray*)arrays));
    }
  }

  /// <summary>
  /// Maps each node, in GetNodeNames order, to its parent's position, or to -1 when there is no
  /// parent. The names list serves only for its count. Nodes are fetched by position through abk
  /// with the Worker's int at byte 4, and each parent is turned back into a position through abl
  /// with the same int. Example: three names give a three-entry array filled at 0, 1 and 2 in turn.
  /// </summary>
  internal static unsafe int[] GetParentIndices(Worker* worker)
  {
    int index;
    int[] parents;
    List<string> names = GetNodeNames(worker);
    parents = new int[names.Count];
    index = 0;
    if (0 < names.Count)
      do
      {
        FbxNode* parent = NodeGetParent(abk(worker, *(int*)((nint)worker + 4), index));
        if (parent != null)
          parents[index] = abl(worker, *(int*)((nint)worker + 4), parent);
        else
          parents[index] = -1;
        index = index + 1;
      } while (index < names.Count);

    return parents;
  }

  /// <summary>
  /// Returns a new empty array on each call.
  /// </summary>
  internal static unsafe int[] GetIndices(Worker* worker, int index)
  {
    return new int[0];
  }

  /// <summary>
  /// For the node at index, records for each of its materials the matching position among the first
  /// numMtrls entries returned by abj with the Worker's int at byte 8. A node without a mesh gives
  /// an empty array. The search stops at the first pointer match, so m materials cost up to m times
  /// numMtrls comparisons. A material with no match keeps the 0 the array starts with. Example: if
  /// the second material equals abj's entry at position 3, indices[1] becomes 3.
  /// </summary>
  internal static unsafe int[] GetMaterialIndices(Worker* worker, int index, int numMtrls)
  {
    int materialIndex, slot, materialCount;
    FbxNode* node;
    int[] indices = new int[0];
    node = abk(worker, *(int*)((nint)worker + 4), index);
    if (NodeGetMesh(node) != null)
    {
      materialCount = NodeGetMaterialCount(node);
      indices = new int[materialCount];
      slot = 0;
      if (0 < materialCount)
        do
        {
          Worker* materials;
          FbxSurfaceMaterial* material = NodeGetMaterial(node, slot);
          materialIndex = 0;
          if (0 < numMtrls)
          {
            materials = (Worker*)((nint)worker + 8);
            do
            {
              if ((nint)abj(worker, *(int*)materials, materialIndex) == (nint)material)
              {
                indices[slot] = materialIndex;
                break;
              }

              materialIndex = materialIndex + 1;
            } while (materialIndex < numMtrls);
          }

          slot = slot + 1;
        } while (slot < materialCount);
    }

    return indices;
  }

  /// <summary>
  /// Destroys the mesh of the node at index, passing false for recursive. A node with no mesh is
  /// left alone.
  /// </summary>
  internal static unsafe void DestroyMesh(Worker* worker, int index)
  {
    FbxMesh* mesh = NodeGetMesh(abk(worker, *(int*)((nint)worker + 4), index));
    if (mesh != null) ObjectDestroy((FbxObject*)mesh, false);
  }

  /// <summary>
  /// Adds a polygon group element to the mesh of the node at nodeIndex. It then writes the
  /// element's mapping mode at byte 4 and reference mode at byte 8 directly into its memory, giving
  /// one indexed group entry per polygon.
  /// </summary>
  internal static unsafe void SetPolygonGroups(Worker* worker, int nodeIndex, List<string> groupNames)
  {
    FbxLayerElementPolygonGroup* group =
      GeometryCreateElementPolygonGroup((FbxGeometryBase*)NodeGetMesh(abk(worker, *(int*)((nint)worker + 4), nodeIndex)));
    *(FbxLayerElement.EMappingMode*)((nint)group + 4) = FbxLayerElement.EMappingMode.eByPolygon;
    *(FbxLayerElement.EReferenceMode*)((nint)group + 8) = FbxLayerElement.EReferenceMode.eIndexToDirect;
  }

  /// <summary>
  /// Makes the node at nodeIndex use the same mesh pointer as the node at sourceIndex. When the
  /// source has no mesh, the target node is unchanged.
  /// </summary>
  internal static unsafe void ShareMesh(Worker* worker, int nodeIndex, int sourceIndex)
  {
    FbxMesh* mesh;
    FbxNode* node = abk(worker, *(int*)((nint)worker + 4), nodeIndex);
    mesh = NodeGetMesh(abk(worker, *(int*)((nint)worker + 4), sourceIndex));
    if (mesh != null) NodeSetNodeAttribute(node, (FbxNodeAttribute*)mesh);
  }

  /// <summary>
  /// Copies the path into an ANSI buffer in unmanaged memory. It passes that buffer, the global
  /// manager and scene, the format number and false to abz. The free comes last because the buffer
  /// must stay alive until abz returns.
  /// </summary>
  internal static unsafe void SaveScene(Worker* worker, string file, int fileFormat)
  {
    IntPtr fileName = Marshal.StringToHGlobalAnsi(file);
    abz(worker, gSdkManager, gScene, (sbyte*)fileName.ToPointer(), fileFormat, false);
    Marshal.FreeHGlobal(fileName);
  }

  /// <summary>
  /// Gathers the names of every node below the scene root, depth first, with each parent before its
  /// children; the root's own name is left out. Example: a root holding A (with children B and C)
  /// and then D gives A, B, C, D. With no root the list is empty. The child count is asked again on
  /// each pass rather than cached.
  /// </summary>
  internal static unsafe List<string> GetNodeNames(Worker* worker)
  {
    int index;
    FbxNode* root;
    List<string> names = new List<string>();
    root = SceneGetRootNode(gScene);
    if (root != null)
    {
      index = 0;
      if (0 < NodeGetChildCount(root, false))
        do
        {
          CollectNodeNames(worker, names, NodeGetChild(root, index));
          index = index + 1;
        } while (index < NodeGetChildCount(root, false));
    }

    return names;
  }

  /// <summary>
  /// Adds this node's name, copied from the native char pointer into a managed string, then
  /// recurses into each direct child in order. Each level of depth takes one managed stack frame.
  /// </summary>
  internal static unsafe void CollectNodeNames(Worker* worker, List<string> nodeNames, FbxNode* node)
  {
    nodeNames.Add(new string(ObjectGetName((FbxObject*)node)));
    int index = 0;
    if (0 < NodeGetChildCount(node, false))
      do
      {
        CollectNodeNames(worker, nodeNames, NodeGetChild(node, index));
        index = index + 1;
      } while (index < NodeGetChildCount(node, false));
  }

  internal static unsafe ci* GetNodeList(Worker* worker)
  {
    ci* list = (ci*)@new(8u);
    bool constructed = false;
    int index;
    FbxNode* root;
    ci* result;
    try
    {
      if (list != null)
      {
        *(int*)list = 0;
        *(int*)((nint)list + 4) = 0;
        *(int*)list = (int)acq((cp*)list, 0, 0);
        result = list;
      }
      else
        result = null;

      constructed = true;
    }
    finally
    {
      // If anything throws before constructed is set, the header is freed here so it does not
      // leak. Once the flag is set, the returned list belongs to the caller.
      if (!constructed) delete(list);
    }

    root = SceneGetRootNode(gScene);
    if (root != null)
    {
      index = 0;
      if (0 < NodeGetChildCount(root, false))
        do
        {
          abn(worker, result, NodeGetChild(root, index));
          index = index + 1;
        } while (index < NodeGetChildCount(root, false));
    }

    return result;
  }

  /// <summary>
  /// Calls LoadScene, then starts the timer only if the flag at byte 12 is clear: it records
  /// clock() at byte 16 and sets the flag. A call while the timer runs keeps the earlier start.
  /// Because the reading is taken after LoadScene returns, the timer counts from the end of the
  /// load. The load result is returned either way.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool
    LoadFile(Worker* worker, sbyte* lFilename)
  {
    bool loaded = LoadScene(worker, lFilename);
    if (*(byte*)((nint)worker + 12) != 0) return loaded;
    *(int*)((nint)worker + 16) = clock();
    *(sbyte*)((nint)worker + 12) = 1;
    return loaded;
  }

  /// <summary>
  /// Freezes a running timer by storing clock() at byte 20 and clearing the flag. If the timer is
  /// already stopped, the call does nothing and the first stop time is kept.
  /// </summary>
  internal static unsafe void StopTimer(Worker* worker)
  {
    if (*(byte*)((nint)worker + 12) != 0)
    {
      *(int*)((nint)worker + 20) = clock();
      *(sbyte*)((nint)worker + 12) = 0;
    }
  }

  /// <summary>
  /// Measures seconds from the start reading at byte 16. The end is the current clock while the
  /// timer runs, or the stored stop reading at byte 20 once it is stopped. The tick difference is
  /// divided by 1000, the msvcrt clock rate. Example: a start of 2500 and a stop of 4000 give 1.5
  /// seconds.
  /// </summary>
  internal static unsafe double GetElapsedSeconds(Worker* worker)
  {
    int end;
    if (*(byte*)((nint)worker + 12) != 0)
      end = clock();
    else
      end = *(int*)((nint)worker + 20);
    return (end - *(int*)((nint)worker + 16)) / 1000d;
  }

  /// <summary>
  /// The result is a constant false after abt runs, and LoadFile passes that value on to its
  /// caller.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool
    LoadScene(Worker* worker, sbyte* lFilename)
  {
    abt(worker);
    return false;
  }

  /// <summary>
  /// The body is empty, so nothing is released.
  /// </summary>
  internal static unsafe void Destroy(an* value)
  {
  }

  /// <summary>
  /// Runs the native property destructor on the block. The memory itself stays with the caller.
  /// </summary>
  internal static unsafe void Destroy(aq* property)
  {
    PropertyDestroy((FbxProperty*)property);
  }

  /// <summary>
  /// Same release as the ap and au overloads, for ay headers with the same layout.
  /// </summary>
  internal static unsafe void DestroyArray(ay* array)
  {
    uint data = (uint)(*(int*)((nint)array + 8));
    if (data != 0u)
    {
      *(int*)array = 0;
      *(int*)((nint)array + 4) = 0;
      FbxFree((void*)data);
      *(int*)((nint)array + 8) = 0;
    }
  }

  /// <summary>
  /// Frees, with delete, the block whose address is the first int of value. The block holding value
  /// itself is not freed; the cn overload below does the same.
  /// </summary>
  internal static unsafe void Destroy(cm* value)
  {
    delete((void*)*(int*)value);
  }

  internal static unsafe void Destroy(cn* value)
  {
    delete((void*)*(int*)value);
  }

  /// <summary>
  /// Starts the list header with both ints at zero, then sets the first to acr's result for this
  /// list. Returning the same pointer lets the call be used inline.
  /// </summary>
  internal static unsafe ct* Construct(ct* list, cs* allocator)
  {
    *(int*)list = 0;
    *(int*)((nint)list + 4) = 0;
    *(int*)list = (int)acr(list, 0, 0);
    return list;
  }

  /// <summary>
  /// Stores the node's address as the first int of the iterator and returns the iterator.
  /// </summary>
  internal static unsafe cg* Construct(cg* iterator, cr* node, cq* list)
  {
    *(int*)iterator = (int)node;
    return iterator;
  }
}
