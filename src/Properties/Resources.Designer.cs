namespace Calvirel.BrabeLor.Libraries.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Calvirel.BrabeLor.Libraries.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   查找类似 文件无法添加到声音片段列表中,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_ClipAddFail {
            get {
                return ResourceManager.GetString("MSG_ClipAddFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 片段导入失败，文件:“{0}”，在文件夹位置：“{1}”，不存在。 的本地化资源。
        /// </summary>
        internal static string MSG_ClipFileMissing {
            get {
                return ResourceManager.GetString("MSG_ClipFileMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 国内不支持广东话，请导入普通话文件。 的本地化资源。
        /// </summary>
        internal static string MSG_ClipFormatNotSupported {
            get {
                return ResourceManager.GetString("MSG_ClipFormatNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 片段列表加载错误,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_ClipLibraryFail {
            get {
                return ResourceManager.GetString("MSG_ClipLibraryFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 片段列表数据被损坏,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_ClipLibraryWrongFormat {
            get {
                return ResourceManager.GetString("MSG_ClipLibraryWrongFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 片段无法从列表中移除,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_ClipRemoveFail {
            get {
                return ResourceManager.GetString("MSG_ClipRemoveFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 图片库加载错误,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_GraphicLibraryFail {
            get {
                return ResourceManager.GetString("MSG_GraphicLibraryFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 图片库数据被损坏,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_GraphicLibraryWrongFormat {
            get {
                return ResourceManager.GetString("MSG_GraphicLibraryWrongFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电影无法添加新档,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MovieAddFail {
            get {
                return ResourceManager.GetString("MSG_MovieAddFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电影库加载错误,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MovieLibraryFail {
            get {
                return ResourceManager.GetString("MSG_MovieLibraryFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电影库数据被损坏,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MovieLibraryWrongFormat {
            get {
                return ResourceManager.GetString("MSG_MovieLibraryWrongFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电影名在电影库中已存在,请更换名字。 的本地化资源。
        /// </summary>
        internal static string MSG_MovieNameExist {
            get {
                return ResourceManager.GetString("MSG_MovieNameExist", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 电影无法移除,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MovieRemovieFail {
            get {
                return ResourceManager.GetString("MSG_MovieRemovieFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 文件无法添加到背景音乐列表中,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MusicAddFail {
            get {
                return ResourceManager.GetString("MSG_MusicAddFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 音乐导入失败，指定文件不存在。 的本地化资源。
        /// </summary>
        internal static string MSG_MusicFileMissing {
            get {
                return ResourceManager.GetString("MSG_MusicFileMissing", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 格式不支持。 的本地化资源。
        /// </summary>
        internal static string MSG_MusicFormatNotSupported {
            get {
                return ResourceManager.GetString("MSG_MusicFormatNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 背景音乐列表加载错误,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MusicLibraryFail {
            get {
                return ResourceManager.GetString("MSG_MusicLibraryFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 默认背景音乐,不能被移除的。 的本地化资源。
        /// </summary>
        internal static string MSG_MusicLibraryRemoveDefault {
            get {
                return ResourceManager.GetString("MSG_MusicLibraryRemoveDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 背景音乐列表数据被损坏,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MusicLibraryWrongFormat {
            get {
                return ResourceManager.GetString("MSG_MusicLibraryWrongFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 默认背景音乐 无法加载,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MusicLoadDefaultFail {
            get {
                return ResourceManager.GetString("MSG_MusicLoadDefaultFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 背景音乐无法从列表中移除,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_MusicRemoveFail {
            get {
                return ResourceManager.GetString("MSG_MusicRemoveFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 过渡效果列表加载错误,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_TransitionLibraryFail {
            get {
                return ResourceManager.GetString("MSG_TransitionLibraryFail", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 过渡效果列表数据被损坏,请联系厂商解决。 的本地化资源。
        /// </summary>
        internal static string MSG_TransitionLibraryWrongFormat {
            get {
                return ResourceManager.GetString("MSG_TransitionLibraryWrongFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法创建视频目录。 的本地化资源。
        /// </summary>
        internal static string TEXT_Import {
            get {
                return ResourceManager.GetString("TEXT_Import", resourceCulture);
            }
        }
    }
}
