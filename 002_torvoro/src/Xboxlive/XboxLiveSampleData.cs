namespace Xboxlive
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Windows.Storage;
    
        /// <summary>
        /// Base class for sample data in the Xbox LIVE SDK sample.
        /// </summary>
        public abstract class XboxLiveSampleData : INotifyPropertyChanged
        {

            /// <summary>
            /// Notifies clients of some property's change of value.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                // The event is null while nothing is subscribed, so raising it unchecked would
                // throw.
                if (PropertyChanged != null)
                {
                    PropertyChanged(
                        this, 
                        new PropertyChangedEventArgs(propertyName));
                }
            }            

            /// <summary>
            /// Default constructor
            /// </summary>
            public XboxLiveSampleData()
            {
                // Empty strings rather than null give bound views a blank title and description.
                this.Title = string.Empty;
                this.Description = string.Empty;
                this.Image = null;
            }

            /// <summary>
            /// Parameterized constructor to initialize with specific sample parameters
            /// </summary>
            /// <param name="title">Title of the sample</param>
            /// <param name="imagePath">Path of the sample image</param>
            /// <param name="description">Description for the sample</param>
            /// <param name="baseUri">Base uri for the sample image</param>
            public XboxLiveSampleData(
                string title, 
                string imagePath, 
                string description,
                Uri baseUri)
            {
                // Title and description are stored as given, null included.
                this.Title = title;
                this.Description = description;
            
                try 
                {
                    // A relative imagePath is resolved against baseUri when one is given; without
                    // it only an absolute address works, so a relative, null or malformed
                    // imagePath throws and falls to the catch below.
                    this.Image = new BitmapImage(baseUri != null ? new Uri(baseUri, imagePath) : new Uri(imagePath));            
                }
                catch (Exception e)
                {
                    e.ToString();
                    // Any failure to create the image leaves the sample without a thumbnail rather
                    // than failing construction.
                    this.Image = null;
                }
            }

            /// <summary>
            /// Occurs when a property value changes.
            /// </summary>
            public virtual event PropertyChangedEventHandler PropertyChanged;
        
            /// <summary>
            /// Title of the sample
            /// </summary>
            public string Title{get; set;}
            /// <summary>
            /// Thumbnail image of the sample
            /// </summary>
            public System.Windows.Media.ImageSource Image{get; set;} 
            /// <summary>
            /// Description of the sample
            /// </summary>
            public string Description{get; set;} 
        }     
}
