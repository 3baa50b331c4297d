/*
 * Builds one configuration JObject from JSON documents, taken either from embedded resources whose
 * names start with a mask or from a supplied list. The documents are deep-merged in order, so
 * later values override earlier ones. Then the string directives in the merged data are resolved.
 * Values starting with $ or '$ are path substitutions, or computations on the display size when
 * they contain " * ". A "$include" property layers another object's properties under the local
 * ones. Each result is also appended to the static JObjects list, and As<T> deserializes the
 * resolved data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace App.Platform.Forms.Configuration {
    public class Json {
        /// <summary>
        /// Shared by all instances; every constructor call appends its merged Data, so the list
        /// grows with each instance.
        /// </summary>
        public static List<JObject> JObjects { get; } = new List<JObject>();
        protected List<JObject> jsons = new List<JObject>();

        public JObject Data   { get; protected set; }

        /// <summary>
        /// Loading, merging and resolving must run in this order, because resolution reads paths
        /// from the merged Data.
        /// </summary>
        public Json(string resourceMask, IEnumerable<Assembly> assemblies) {
            LoadResouces(resourceMask, assemblies);
            MergeJsonObjects();
            ResolveJsonReferences();
        }

        /// <summary>
        /// The caller's list is kept by reference and merged in its own order.
        /// </summary>
        public Json(List<JObject> jsons) {
            this.jsons = jsons;
            MergeJsonObjects();
            ResolveJsonReferences();
        }

        /// <summary>
        /// Round-trips through text, so the typed result is detached from Data.
        /// </summary>
        public T As<T>() => JsonConvert.DeserializeObject<T>(Data.ToString());

        protected void LoadResouces(string resourceMask, IEnumerable<Assembly> assemblies) {
            foreach (var assembly in assemblies) {
                // Names match the mask case-insensitively. Each assembly is handled in the given
                // order, and within one assembly the resources are sorted by name, so resources
                // later in that order override earlier ones.
                var names = assembly.GetManifestResourceNames()
                                    .Where(name => name.StartsWith(resourceMask, StringComparison.OrdinalIgnoreCase))
                                    .OrderBy(name => name);

                foreach (var name in names) {
                    using (var s = new StreamReader(assembly.GetManifestResourceStream(name))) {
                        // JObject.Parse throws if a resource is not a JSON object.
                        jsons.Add(JObject.Parse(s.ReadToEnd()));
                    }
                }
            }
        }

        protected void MergeJsonObjects() {
            Data = new JObject();

            foreach (var json in jsons)
                 Merge(json, Data);

            JObjects.Add(Data);
        }

        protected void ResolveJsonReferences() {
            var instructions = new List<ResolutionInstruction>();

            CollectResolutionInstructions(Data, instructions);

            // Reading Value on a ComputationInstruction is what parses the directive and queries
            // the display, so a malformed term throws here.
            foreach (var i in instructions)
                if (i.Operation == ResolutionInstruction.ResolutionOperation.Compute)
                    i.Target[i.Name] = i.Value;

            foreach (var i in instructions) {
                if (i.Operation == ResolutionInstruction.ResolutionOperation.Substitute)
                    i.Target[i.Name] = GetTokenByPath(i.InstructionValue.ToString().Substring(1));

                if (i.Operation == ResolutionInstruction.ResolutionOperation.Include) {
                    // The clone first gets the included object and then the target's own
                    // properties, and is merged back, so local values win: including {a:1,b:2}
                    // into {b:3} gives {a:1,b:3}.
                    var clone = new JObject();
                    Merge((JObject)i.Value, clone);
                    Merge(i.Target, clone);
                    Merge(clone, i.Target);
                }
            }
        }

        /// <summary>
        /// One pending directive: the object and property to overwrite, the original directive
        /// token, and for an include the resolved object.
        /// </summary>
        protected class ResolutionInstruction {
            public enum ResolutionOperation { None, Substitute, Include, Compute }

            public JObject Target             { get; set; }
            public string Name                { get; set; }
            public virtual JToken Value       { get; set; }
            public JToken InstructionValue    { get; set; }

            public virtual ResolutionOperation Operation { get; set; }
        }

        /// <summary>
        /// Directive whose Value is recalculated from InstructionValue on every read; its operation
        /// is fixed to Compute and neither property can be set.
        /// </summary>
        protected class ComputationInstruction : ResolutionInstruction {
            protected const string DEVICE_WIDTH_MULTIPLIER  = "device-width*";
            protected const string DEVICE_HEIGHT_MULTIPLIER = "device-height*";

            public override ResolutionOperation Operation {
                get => ResolutionOperation.Compute;
                set => throw new NotSupportedException();
            }

            public override JToken Value {
                get {
                    var isQuoted = InstructionValue.ToString().StartsWith("'");
                    // Spaces are removed, so "device-width * 0.5" becomes a term matching the
                    // prefix constants. For a quoted value such as "'$a, b'", the next step strips
                    // the $ and the closing quote.
                    var vectorTerms         = InstructionValue.ToString().Substring(1).Replace(" ", "");

                    if (isQuoted)
                        vectorTerms = vectorTerms.Substring(1, vectorTerms.Length - 2);

                    var vector = new List<double>();

                    foreach (var t in vectorTerms.Split(new [] { "," }, StringSplitOptions.RemoveEmptyEntries)) {
                        if (t.StartsWith(DEVICE_WIDTH_MULTIPLIER)) {
                            // Width divided by Density turns display pixels into
                            // device-independent units; 1080 px at density 3 times 0.5 gives 180.
                            var v = DeviceDisplay.MainDisplayInfo.Width * 1.0 / DeviceDisplay.MainDisplayInfo.Density
                                  * double.Parse(t.Substring(DEVICE_WIDTH_MULTIPLIER.Length), CultureInfo.InvariantCulture);
                            vector.Add(v);
                        }
                        else if (t.StartsWith(DEVICE_HEIGHT_MULTIPLIER)) {
                            var v = DeviceDisplay.MainDisplayInfo.Height * 1.0 / DeviceDisplay.MainDisplayInfo.Density
                                  * double.Parse(t.Substring(DEVICE_HEIGHT_MULTIPLIER.Length), CultureInfo.InvariantCulture);
                            vector.Add(v);
                        }
                        else {
                            // Any other term must be a plain invariant-culture number, so a
                            // product such as 2*3 throws FormatException.
                            vector.Add(double.Parse(t, CultureInfo.InvariantCulture));
                        }
                    }

                    // Rounds to the nearest 0.5: 180.3 doubles to 360.6, rounds to 361, and halves
                    // to 180.5; exact halves use Math.Round's default rounding to even.
                    vector = vector.Select(v => (Math.Round(v * 2.0) * 0.5)).ToList();

                    // A single unquoted number becomes a numeric JValue, quoting or several terms
                    // give a comma-joined string, and an empty term list throws.
                    if (vector.Count == 1 && !isQuoted)
                        return new JValue(vector[0]);

                    if (vector.Count  > 1 || isQuoted)
                        return new JValue(string.Join(",", vector.Select(d => d.ToString(CultureInfo.InvariantCulture))));

                    throw new InvalidOperationException();
                }

                set => throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Walks nested objects depth-first. Array values are not descended into, so strings inside
        /// arrays stay literal.
        /// </summary>
        protected void CollectResolutionInstructions(JObject root, List<ResolutionInstruction> instructions) {
            foreach (var p in root.Properties()) {
                if (p.Value is JObject) {
                    CollectResolutionInstructions((JObject)p.Value, instructions);
                    continue;
                }

                // ToString() on a string JValue gives its raw text, so any string starting with $
                // or '$ counts as a directive.
                if (p.Value != null && (p.Value.ToString().StartsWith("$") || p.Value.ToString().StartsWith("'$"))) {
                    ResolutionInstruction instruction = null;

                    // The spaces around * are required; "$a*b" is treated as a substitution path.
                    if (p.Value.ToString().Contains(" * "))
                        instruction = new ComputationInstruction();
                    else {
                        instruction       = new ResolutionInstruction();
                        // The path is looked up in Data when the substitution is applied, after
                        // computations have been written back.
                        instruction.Operation = ResolutionInstruction.ResolutionOperation.Substitute;
                    }

                    instruction.Target           = root;
                    instruction.Name             = p.Name;
                    instruction.InstructionValue = p.Value;

                    instructions.Add(instruction);
                }

                if (p.Name == "$include") {
                    // The include path has no $ prefix, and it returns the live object inside Data
                    // rather than a copy, so values already written into that object are what get
                    // merged.
                    var include = GetTokenByPath(p.Value.ToString());

                    // The included object's own directives are collected before the include
                    // itself, so they are resolved before it is copied.
                    if (include is JObject)
                        CollectResolutionInstructions((JObject)include, instructions);

                    instructions.Add(new ResolutionInstruction() { Target = root, InstructionValue = p.Value, Value = include, Operation = ResolutionInstruction.ResolutionOperation.Include });
                }
            }
        }

        /// <summary>
        /// Nested objects merge key by key. Any other value, arrays included, replaces the target's
        /// value with a deep copy, so {a:{x:1}} into {a:{y:2}} gives {a:{x:1,y:2}}.
        /// </summary>
        protected void Merge(JObject value, JObject target) {
            foreach (var p in value.Properties()) {
                if (target[p.Name] is JObject && p.Value is JObject) {
                    Merge((JObject) p.Value, (JObject) target[p.Name]);
                    continue;
                }

                target[p.Name] = p.Value.DeepClone();
            }
        }

        /// <summary>
        /// Walks dot-separated keys from the root of Data. A missing last key returns null, while a
        /// missing or non-object key in the middle of the path throws.
        /// </summary>
        protected JToken GetTokenByPath(string path) {
            JToken result = Data;

            foreach (var p in path.Split('.'))
                result = ((JObject)result)[p];

            return result;
        }
    }
}
